/*
 * Maps each UnitAction to an effect on the field. An effect returns Left with the new state or
 * Right with an error. The helpers move units, swap them and find targets in range, and ActTurn
 * picks an action and looks it up in ActionMethods.
 */
using LanguageExt;
using static LanguageExt.Prelude;

public static class TurnAction
{
	/// <summary>
	/// Left holds the successful state and Right holds the error.
	/// </summary>
	public delegate Either<FieldState, TurnActionErrors> ActionEffect(FieldState fieldState, UnitIndex unitIndex);

	public static readonly Map<UnitAction, ActionEffect> ActionMethods = toMap(new (UnitAction, ActionEffect)[] {
		(UnitAction.None, (fieldState, unitIndex) => Left<FieldState, TurnActionErrors>(fieldState)),
		(UnitAction.Move, (fieldState, unitIndex) =>
			Left<FieldState, TurnActionErrors>(fieldState.MoveUnit(unitIndex, 1).IfNone(fieldState))),
		(UnitAction.Swap, (fieldState, unitIndex) =>
			fieldState.GetUnit(unitIndex).Match(
				unit => unit.AtEnemyCastle(unitIndex)
					? Right<FieldState, TurnActionErrors>(TurnActionErrors.TriedToSwapAtTheEnemyCastle)
					: Left<FieldState, TurnActionErrors>(fieldState.SwapUnits(unitIndex,
						(unitIndex.markedIndex.data + unit.owner.UnitMoveDirection()).ToUnitIndex())),
				() => Left<FieldState, TurnActionErrors>(fieldState))),
		(UnitAction.Attack, (fieldState, unitIndex) => Left<FieldState, TurnActionErrors>(
			fieldState.GetUnit(unitIndex).Match(attacker =>
				fieldState.GetWeakestUnitFromOwnerInRange(attacker.owner.GetOpponent(), unitIndex).Match(
					enemy => fieldState.SetUnit(enemy.fieldUnit.AddHp(-attacker.damage), enemy.unitIndex),
					// Found no enemies to attack nearby, damage the opponent if the castle is in range
					() => attacker.EnemyCastleInRange(unitIndex)
						? fieldState.AddPlayerHealth(attacker.owner.GetOpponent(), -attacker.damage)
						: fieldState),
				() => fieldState))),
		(UnitAction.Heal, (fieldState, unitIndex) =>
			fieldState.GetUnit(unitIndex).Match(
				// Unit is of the right type to heal
				unit => unit is ClericUnit cleric
					? Left<FieldState, TurnActionErrors>(fieldState.GetWeakestUnitFromOwnerInRange(cleric.owner, unitIndex).Match(
						ally => fieldState.SetUnit(ally.fieldUnit.AddHp(cleric.healing), ally.unitIndex)
							.SetUnit(Some<FieldUnit>(cleric with { healCooldown = 0 }), unitIndex),
						() => fieldState))
					: Right<FieldState, TurnActionErrors>(TurnActionErrors.TriedToHealAsANonClericUnit),
				() => Right<FieldState, TurnActionErrors>(TurnActionErrors.TriedToHealAsANonClericUnit)))
	});

	/// <summary>
	/// Moves by movement cells in the owner's direction: Player1 at cell 2 moving 1 goes to 3, and
	/// Player2 goes to 1. Gives None for an empty source, a target off the field or an occupied
	/// target.
	/// </summary>
	public static Option<FieldState> MoveUnit(this FieldState fieldState, UnitIndex index, int movement) =>
		fieldState.GetUnit(index).Bind(unit =>
			(index.markedIndex.data + unit.owner.UnitMoveDirection() * movement) switch
			{
				var target when target < 0 || target >= FieldCount.Count => None,
				var target when fieldState.units.markedUnits.data[target].IsSome => None,
				var target => Some(fieldState.SetUnit(Option<FieldUnit>.None, index)
					.SetUnit(Some(unit), target.ToUnitIndex()))
			});

	/// <summary>
	/// Leaves the state unchanged unless both cells hold a unit.
	/// </summary>
	public static FieldState SwapUnits(this FieldState fieldState, UnitIndex indexA, UnitIndex indexB) =>
		(from unitA in fieldState.GetUnit(indexA)
		from unitB in fieldState.GetUnit(indexB)
		select fieldState.SetUnit(Some(unitB), indexA).SetUnit(Some(unitA), indexB)).Match(x => x, () => fieldState);

	/// <summary>
	/// Uses the range of the unit at unitIndex and looks both ways. Gives None if that cell is
	/// empty or no unit of owner is in range, so callers can test IsSome.
	/// </summary>
	public static Option<IEnumerable<(UnitIndex index, FieldUnit unit)>> GetNeighbouringUnitsFromOwnerInRange(
		this FieldState fieldState, UnitIndex unitIndex, User owner) =>
			from unit in fieldState.GetUnit(unitIndex)
			from neighbouringUnits in fieldState.units.GetNeighbouringUnits(unitIndex, unit.range)
				.Where(u => u.unit.owner == owner).ToList() switch
				{
					var possibleNeighbours when possibleNeighbours.Count != 0 =>
						Some<IEnumerable<(UnitIndex index, FieldUnit unit)>>(possibleNeighbours),
					_ => None
				}
			select neighbouringUnits;

	/// <summary>
	/// Lowest hp wins; OrderBy is stable and neighbours come in index order, so ties go to the
	/// lower index.
	/// </summary>
	public static Option<(UnitIndex unitIndex, FieldUnit fieldUnit)>
		GetWeakestUnitFromOwnerInRange(this FieldState fieldState, User owner, UnitIndex unitIndex) =>
			from units in fieldState.GetNeighbouringUnitsFromOwnerInRange(unitIndex, owner)
			select units.OrderBy(x => x.unit.hp).First();

	/// <summary>
	/// Empty cells pass through as None.
	/// </summary>
	public static Option<FieldUnit> PostUnitTurn(this Option<FieldUnit> unit) =>
		unit.Match(
			foundUnit => foundUnit switch
			{
				ClericUnit cleric => Some<FieldUnit>(cleric.RestoreCooldown()),

				_ => Some(foundUnit)
			},
			// Unit died and is just none
			() => unit);
}
