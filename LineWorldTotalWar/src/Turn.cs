/*
 * Runs one turn of a single-lane battle field and places new units on it. ActTurn sorts every slot
 * by SelectByDistanceFromEnemy and passes the field state through each unit in that order. For
 * each unit, SelectUnitAction tests heal, attack, swap and move in priority order, and ActUnitTurn
 * runs the matching effect from TurnAction.ActionMethods. The Either's Left carries the changing
 * state, and the first Right failure ends the chain. Cleric cooldowns are restored once every unit
 * has acted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanguageExt;
using static LanguageExt.Prelude;
using static System.Math;

internal static class Turn
{
    public static Option<FieldState> InsertUnitAtCastle(this FieldState fieldState, FieldUnit unit) =>
        fieldState.InsertUnit(unit, unit.owner.CastleUnitIndex());

    public static Option<FieldState> InsertUnit(
        this FieldState fieldState,
        FieldUnit unit,
        UnitIndex index)
    {
        // Refuses the insert when the field has no empty slot, because the shifting insert below
        // pushes occupants along without checking for space itself.
        if (!fieldState.units.value.Contains(Option<FieldUnit>.None))
            return None;

        return InsertUnit(fieldState, unit, index, unit.owner.UnitMoveDirection());
    }


    /// <summary>
    /// Places insertUnit at index after recursively pushing any occupant one step in moveDirection,
    /// so a run of adjacent units shifts as a block. Example: units at 2 and 3, slot 4 empty,
    /// insert at 2 with direction +1 gives 3→4, 2→3, and the new unit at 2. If the next index fails
    /// ToUnitIndex, the occupant is not carried forward and SetUnit overwrites it.
    /// </summary>
    internal static FieldState InsertUnit(
        FieldState fieldState,
        FieldUnit insertUnit,
        UnitIndex index,
        int moveDirection) =>
        fieldState.GetUnit(index)
            .Bind(replacedUnit =>
                (index.value + moveDirection).ToUnitIndex()
                .Map(nextIndex => InsertUnit(
                    fieldState,
                    replacedUnit,
                    nextIndex,
                    moveDirection)))
            .IfNone(fieldState)
            .SetUnit(Some(insertUnit), index);

    /// <summary>
    /// Lists occupied slots within neighboursToGet cells, with the sign choosing the side. From
    /// index 3, a value of 2 gives slots 4 and 5, -2 gives slots 1 and 2, and 0 gives none. Indices
    /// that ToUnitIndex rejects and empty slots are dropped.
    /// </summary>
    public static IEnumerable<(UnitIndex index, FieldUnit unit)> GetNeighbouringUnits(
        this FieldUnits units,
        UnitIndex unitIndex,
        int neighboursToGet) =>
        (neighboursToGet switch
        {
            > 0 => Enumerable.Range(unitIndex.value + 1, neighboursToGet)
                .Map(x => x.ToUnitIndex()),
            < 0 => Enumerable.Range(unitIndex.value + neighboursToGet, -neighboursToGet)
                .Map(x => x.ToUnitIndex()),
            _ => Enumerable.Empty<Option<UnitIndex>>()
        })
        .Bind(x => x)
        .Where(x => units.value[x.value].IsSome)
        .Select(x => (index: x, unit: units.value[x.value].IfNone(() => throw new Exception("impossible!"))));

    
    /// <summary>
    /// A cleric may heal only when off cooldown and when its range ahead holds an ally and some
    /// unit below its template hp. Each condition scans the neighbour list separately.
    /// </summary>
    private static bool UnitCanHeal(FieldState fieldState, FieldUnit unit, UnitIndex unitIndex)
    {
        if (unit is not ClericUnit cleric)
            return false;
        if (cleric.healCooldown != 0)
            return false;
            
        var neighbours = fieldState.units.GetNeighbouringUnits(
            unitIndex,
            cleric.range * cleric.owner.UnitMoveDirection());

        return neighbours.Any()
               && neighbours.Any(tpl => tpl.unit.owner == cleric.owner)
               && neighbours.Any(tpl => tpl.unit.GetTemplate().Match(
                   v => tpl.unit.hp < v.hp,
                   false));
    }
    
    /// <summary>
    /// Attack is possible when the enemy castle is in reach or when any opponent unit stands within
    /// range in the unit's move direction.
    /// </summary>
    private static bool UnitCanAttack(FieldState fieldState, FieldUnit unit, UnitIndex unitIndex) =>
        unit.EnemyCastleInRange(unitIndex) ||
        fieldState.units.GetNeighbouringUnits(
                unitIndex,
                unit.range * unit.owner.UnitMoveDirection())
            .Any(otherUnit => otherUnit.unit.owner == unit.owner.GetOpponent());
    
    /// <summary>
    /// Only the nearest unit ahead counts, so it must be a weaker ally.
    /// </summary>
    private static bool UnitCanSwap(FieldState fieldState, FieldUnit unit, UnitIndex unitIndex)
    {
        // Ordering by absolute distance makes First the closest occupied slot. For example, from 5
        // with range 2 in direction +1, slot 6 comes before slot 7.
        var neighbours = fieldState.units.GetNeighbouringUnits(
            unitIndex,
            unit.range * unit.owner.UnitMoveDirection())
            .OrderBy(tpl => Abs(tpl.index.value - unitIndex.value));

        return neighbours.Any()
            && neighbours.First().unit.owner == unit.owner
            && neighbours.First().unit.hp < unit.hp;
    }
    
    /// <summary>
    /// Requires an occupied slot inside the field whose next cell in the owner's direction is
    /// empty.
    /// </summary>
    private static bool UnitCanMove(FieldState fieldState, FieldUnit unit, UnitIndex unitIndex) =>
        unitIndex.value >= 0 &&
        unitIndex.value < FieldCount.Count &&
        fieldState.GetUnit(unitIndex).Match(
            v => fieldState.units.value[unitIndex.value + v.owner.UnitMoveDirection()].IsNone,
            false);

    /// <summary>
    /// Slots are sorted once, in descending order: Player1 units at higher indices and Player2
    /// units at lower indices act first, and empty slots score 0. Each step chooses its action from
    /// the snapshot unit but acts on the current state at that index. After a Right failure, the
    /// remaining units are skipped.
    /// </summary>
    public static Either<FieldState, FailedAction> ActTurn(this FieldState fieldState) =>
        fieldState.units.WithIndices()
            .OrderByDescending(tpl => SelectByDistanceFromEnemy(tpl.unit, tpl.index))
            .Select(tpl => (tpl.unit, tpl.index))
            .Aggregate(Either<FieldState, FailedAction>.Left(fieldState),
                (result, next) => result.Match<Either<FieldState, FailedAction>>(
                    error => error,
                    m => next.unit.Match<Either<FieldState, FailedAction>>(
                        unit => SelectUnitAction(m, next.index)(unit),
                        m)))
            .MapLeft(m =>
            {
                // Runs only when no action failed. Every cleric gets RestoreCooldown once, after
                // all units have acted, while other units pass through unchanged. The state object
                // is updated in place and returned.
                m.units = m.units.value
                    .Select(v => v.Map(unit => unit.ToCleric().Match(
                        clericUnit => clericUnit.RestoreCooldown(),
                        unit))).ToFieldUnits();
                return m;
            });

    /// <summary>
    /// Picks the first action whose test passes, in the order heal, attack, swap, move. A unit
    /// matching none of these does nothing, and the state comes back unchanged.
    /// </summary>
    private static Func<FieldUnit, Either<FieldState, FailedAction>> SelectUnitAction(
        FieldState fieldState,
        UnitIndex index) =>
        unit => (fieldState, unit, index) switch
        {
            var (f, u, i) when UnitCanHeal(f, u, i) => fieldState.ActUnitTurn(i, UnitAction.Heal),
            var (f, u, i) when UnitCanAttack(f, u, i) => fieldState.ActUnitTurn(i, UnitAction.Attack),
            var (f, u, i) when UnitCanSwap(f, u, i) => fieldState.ActUnitTurn(i, UnitAction.Swap),
            var (f, u, i) when UnitCanMove(f, u, i) => fieldState.ActUnitTurn(i, UnitAction.Move),
            _ => fieldState.ActUnitTurn(index, None)
        };

    /// <summary>
    /// Runs the effect registered for the action and wraps any error in a FailedAction holding the
    /// state from before the action, the action and the index. With no action, the state is
    /// returned as is.
    /// </summary>
    private static Either<FieldState, FailedAction> ActUnitTurn(
        this FieldState fieldState,
        UnitIndex index,
        Option<UnitAction> unitAction) =>
        unitAction.Match(
            action =>
                TurnAction.ActionMethods[action](fieldState, index)
                    .Map(error => new FailedAction(error, fieldState, action, index)),
            fieldState);

    /// <summary>
    /// A Player1 unit ranks by its index and a Player2 unit by FieldCount.Count minus its index.
    /// With Count 10, a Player2 unit at 2 scores 8 and acts before one at 6, which scores 4.
    /// </summary>
    private static int SelectByDistanceFromEnemy(Option<FieldUnit> unit, UnitIndex unitIndex) =>
        unit.Match(v => v.owner switch
        {
            User.Player1 => unitIndex.value,
            User.Player2 => FieldCount.Count - unitIndex.value,
            _ => throw new ArgumentOutOfRangeException(nameof(v.owner), v.owner, null)
        }, 0);
}
