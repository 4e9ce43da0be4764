/// <summary>
/// Records a rejected unit action together with the field as it was before the attempt.
/// </summary>
public readonly record struct FailedAction(
	TurnActionErrors error,
	FieldState fieldState,
	UnitAction unitAction,
	UnitIndex unitIndex);

public enum TurnActionErrors
{
	TriedToSwapAtTheEnemyCastle,
	TriedToHealAsANonClericUnit,
}
