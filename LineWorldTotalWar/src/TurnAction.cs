/*
 * Implements the single-unit actions a turn applies to the field state and registers them in
 * ActionMethods, keyed by UnitAction. Each action reads and writes slots through GetUnit and
 * SetUnit. Heal and attack choose their target with GetWeakestUnitFromOwnerInRange: the lowest-hp
 * unit of a given owner within the acting unit's range in its move direction. Effects return the
 * new state as Left. Only a swap at the enemy castle and a heal by a non-cleric return an error as
 * Right.
 */
using LanguageExt;
using System;
using System.Collections.Generic;
using System.Linq;
using static LanguageExt.Prelude;
using static System.Math;

public static class TurnAction
{
    /// <summary>
    /// Moves only when the target index is inside the field and empty; the unit is copied there
    /// first, then its old slot is cleared. A movement of 0 targets an occupied own slot and yields
    /// None.
    /// </summary>
    public static Option<FieldState> MoveUnit(this FieldState fieldState, UnitIndex index, int movement) =>
        (index.value + movement).ToUnitIndex().Match(nextIndex =>
                nextIndex.value >= 0 &&
                nextIndex.value < FieldCount.Count &&
                fieldState.GetUnit(nextIndex).IsNone
                    ? Some(fieldState
                        .SetUnit(fieldState.GetUnit(index), nextIndex)
                        .SetUnit(None, index))
                    : None,
            None);

    /// <summary>
    /// The unit at indexA is read before indexA is overwritten, so both units survive the swap.
    /// </summary>
    public static FieldState SwapUnits(this FieldState fieldState, UnitIndex indexA, UnitIndex indexB)
    {
        var swapUnit = fieldState.GetUnit(indexA);
        var newState = fieldState.SetUnit(fieldState.GetUnit(indexB), indexA);
        return newState.SetUnit(swapUnit, indexB);
    }

    /// <summary>
    /// Heals the lowest-hp ally in the cleric's range by the healing amount, then rewrites the
    /// cleric with healCooldown set to maxCooldown. With no ally in range, the result is None and
    /// the cooldown is not reset.
    /// </summary>
    private static Option<FieldState> UnitHeal(
        this FieldState fieldState,
        ClericUnit clericUnit,
        UnitIndex unitIndex) =>
        fieldState.GetWeakestUnitFromOwnerInRange(
                clericUnit.owner,
                unitIndex)
            .Map(tpl =>
                (index: tpl.index, replacedUnit: tpl.unit.AddHp(clericUnit.healing)))
            .Map(tpl =>
                fieldState.SetUnit(tpl.replacedUnit, tpl.index)
                    .SetUnit(
                        clericUnit with { healCooldown = clericUnit.maxCooldown },
                        unitIndex));
    
    /// <summary>
    /// Hits the lowest-hp opponent in range for the attacker's damage. When AddHp yields None, that
    /// slot is emptied and the attacker's owner gains a fifth of the target's cost, rounded down; a
    /// cost of 23 gives 4 gold.
    /// </summary>
    private static Option<FieldState> UnitAttack(this FieldState fieldState, FieldUnit unit, UnitIndex unitIndex) =>
        fieldState.GetWeakestUnitFromOwnerInRange(unit.owner.GetOpponent(), unitIndex)
            .Select(weakestUnit => new {weakestUnit, hurtUnit = weakestUnit.unit.AddHp(-unit.damage)})
            .Select(hit => new
            {
                hit, replacedUnitField = fieldState.SetUnit(
                    hit.hurtUnit,
                    hit.weakestUnit.index)
            })
            .Select(attack => attack.hit.hurtUnit.Match(
                _ => attack.replacedUnitField,
                attack.replacedUnitField.AddPlayerGold(
                    unit.owner,
                    (int)Floor(attack.hit.weakestUnit.unit.cost / 5f))));
    
    /// <summary>
    /// Returns None when no unit stands at unitIndex. Otherwise it returns the neighbours of the
    /// given owner within that unit's range, in its move direction.
    /// </summary>
    public static Option<IEnumerable<(UnitIndex index, FieldUnit unit)>> GetNeighbouringUnitsFromOwnerInRange(
        this FieldState fieldState,
        UnitIndex unitIndex,
        User owner) =>
        fieldState.units.value[unitIndex.value].Map(v =>
            fieldState.units.GetNeighbouringUnits(
                    unitIndex,
                    v.range * v.owner.UnitMoveDirection())
                .Where(tpl => tpl.unit.owner == owner));

    /// <summary>
    /// Where turns an empty neighbour list into None, so MinBy runs only when at least one unit is
    /// present.
    /// </summary>
    public static Option<(UnitIndex index, FieldUnit unit)> GetWeakestUnitFromOwnerInRange(
        this FieldState fieldState,
        User owner,
        UnitIndex unitIndex) =>
        fieldState.GetNeighbouringUnitsFromOwnerInRange(unitIndex, owner)
            .Where(v => v.Any())
            .Map(v => v.MinBy(tpl => tpl.unit.hp));

    /// <summary>
    /// Effects that find nothing to do return the unchanged state rather than an error. Attack
    /// strikes the enemy castle's health instead of a unit whenever the castle is in reach. Swap
    /// trades places with the slot one step ahead and leaves the state as is when that index fails
    /// ToUnitIndex.
    /// </summary>
    public static readonly Map<UnitAction, ActionEffect> ActionMethods = Map(
        (UnitAction.Move, new ActionEffect(
            (fieldState, index) => fieldState.MoveUnit(
                    index,
                    fieldState.GetUnit(index).Match(
                        v => v.owner.UnitMoveDirection(),
                        0))
                .IfNone(fieldState))),
        (UnitAction.Attack, new ActionEffect(
            (fieldState, index) => fieldState.GetUnit(index).Match(
                unit => unit.EnemyCastleInRange(index)
                    ? fieldState.AddPlayerHealth(unit.owner.GetOpponent(), -unit.damage)
                    : fieldState.UnitAttack(unit, index)
                        .IfNone(fieldState),
                fieldState))),
        (UnitAction.Swap, new ActionEffect(
            (fieldState, index) => fieldState.GetUnit(index).Match<Either<FieldState, TurnActionError>>(
                unit => unit.AtEnemyCastle(index)
                    ? TurnActionError.TriedToSwapAtTheEnemyCastle
                    : (index.value + unit.owner.UnitMoveDirection()).ToUnitIndex()
                    .Match(nextIndex => fieldState.SwapUnits(index, nextIndex), fieldState),
                fieldState))),
        (UnitAction.Heal, new ActionEffect(
            (fieldState, index) => fieldState.GetUnit(index).Match<Either<FieldState, TurnActionError>>(
                unit => unit is ClericUnit clericUnit
                    ? fieldState.UnitHeal(clericUnit, index)
                        .IfNone(fieldState)
                    : TurnActionError.TriedToHealAsANonClericUnit,
                fieldState))));

    /// <summary>
    /// Left holds the resulting field state, and Right holds the reason the action failed.
    /// </summary>
    public delegate Either<FieldState, TurnActionError> ActionEffect(FieldState fieldState, UnitIndex unitIndex);
}
