/*
 * Runs the act phase and spawn placement. ActTurn takes the occupied cells in index order and
 * folds over them, so each unit picks and performs one action on the running state. Failures are
 * collected along the way, and cleric cooldowns on every cell are refreshed at the end.
 */
using LanguageExt;
using static LanguageExt.Prelude;

internal static class Turn
{
	public static Option<FieldState> InsertUnitAtCastle(this FieldState fieldState, FieldUnit unit) =>
		fieldState.InsertUnit(unit, (unit.owner switch
		{
			User.Player1 => 0,
			_ => FieldCount.Count - 1
		}).ToUnitIndex());

	/// <summary>
	/// Gives None for an index outside the field or for an occupied cell.
	/// </summary>
	public static Option<FieldState> InsertUnit(this FieldState fieldState, FieldUnit unit, UnitIndex index) =>
		index.markedIndex.data switch
		{
			var i when i >= 0 && i < FieldCount.Count =>
				fieldState.units.markedUnits.data[i].Match(
					// Spawned a unit on top of an existing one
					_ => Option<FieldState>.None,
					() => Some(fieldState.SetUnit(Some(unit), index))),

			_ => None
		};

	/// <summary>
	/// Yields occupied cells within distance neighboursToGet, excluding the centre, in ascending
	/// index order; e.g. centre 4 with range 1 checks cells 3 and 5.
	/// </summary>
	public static IEnumerable<(UnitIndex index, FieldUnit unit)> GetNeighbouringUnits
		(this FieldUnits units, UnitIndex unitIndex, int neighboursToGet) =>
			units.markedUnits.data.AddIndices()
				.Where(x => x.index != unitIndex.markedIndex.data
					&& Math.Abs(x.index - unitIndex.markedIndex.data) <= neighboursToGet)
				.SelectMany(x => x.item.Match(
					unit => new[] { (index: x.index.ToUnitIndex(), unit) },
					() => System.Array.Empty<(UnitIndex index, FieldUnit unit)>()));

	public static (FieldState, TurnActions, Option<Arr<FailedAction>>) ActTurn(this FieldState fieldState) =>
		fieldState.units.GetNeighbouringUnits(new UnitIndex((-1).mark<int, FieldCount>()), FieldCount.Count).Aggregate(
			(fieldState, actions: Arr<UnitAction>.Empty, errors: Option<Arr<FailedAction>>.None),
			(progression, unitAndIndex) =>
				// Units that were moved or killed earlier in this turn don't act
				!progression.fieldState.GetUnit(unitAndIndex.index).Exists(x => x.owner == unitAndIndex.unit.owner)
					? progression
					: (unitAndIndex.unit switch
					{
						ClericUnit cleric when cleric.healCooldown >= cleric.maxCooldown
							&& progression.fieldState.GetWeakestUnitFromOwnerInRange(cleric.owner, unitAndIndex.index).IsSome
							=> UnitAction.Heal,
						var unit when unit.EnemyCastleInRange(unitAndIndex.index)
							|| progression.fieldState.GetWeakestUnitFromOwnerInRange(unit.owner.GetOpponent(), unitAndIndex.index).IsSome
							=> UnitAction.Attack,
						_ => UnitAction.Move
					}) switch
					{ var action => TurnAction.ActionMethods[action](progression.fieldState, unitAndIndex.index).Match(
						Left: newFieldState => (newFieldState, progression.actions.Add(action), progression.errors),
						Right: error => (progression.fieldState, progression.actions.Add(action),
							Some(progression.errors.IfNone(Arr<FailedAction>.Empty)
								.Add(new FailedAction(error, progression.fieldState, action, unitAndIndex.index))))) })
		switch { var (newFieldState, actions, errors) => (
			newFieldState with { units = newFieldState.units.markedUnits.data.Map(x => x.PostUnitTurn()).ToFieldUnits() },
			actions.ToTurnActions(), errors) };
}
