/*
 * Moves units and finds targets among neighbouring units. Each helper returns None when a slot it
 * needs is empty or an index is invalid.
 */
using System.Linq;
using System.Collections.Generic;
using LanguageExt;
using static LanguageExt.Prelude;
using static Marked;
using static UnitIndexExt;
using static UnitExt;



public static class TurnAction
{

    public delegate Either<FieldState, TurnActionError> ActionEffect(FieldState fieldState, UnitIndex unitIndex);

    public static readonly Map<UnitAction, ActionEffect> ActionMethods = default;

    /// <summary>
    /// Returns None if the source slot is empty, the target index is invalid, or the target slot is
    /// occupied. For example, index 2 moved by +1 swaps slots 2 and 3 only when slot 3 is empty.
    /// </summary>
    public static Option<FieldState> MoveUnit(this FieldState fieldState, UnitIndex index, int movement) => 
    fieldState.units.value[index.value].Bind(u => (index.value + movement).ToUnitIndex()).
    Bind(otherIndex => fieldState.GetUnit(otherIndex).Match(
        Some: u => Option<UnitIndex>.None,
        None: () => Some(otherIndex)
    )).
    Map(otherIndex => fieldState.SwapUnits(index, otherIndex));

    /// <summary>
    /// Both values are read from the original fieldState before either write, so the second SetItem
    /// does not see the first one's result.
    /// </summary>
    public static FieldState SwapUnits(this FieldState fieldState, UnitIndex indexA, UnitIndex indexB) => fieldState with
    {
        units = fieldState.units with { 
            markedUnits = fieldState.units.markedUnits.transformUNSAFE(data => 
                    data.SetItem(indexA.value, fieldState.GetUnit(indexB)).SetItem(indexB.value, fieldState.GetUnit(indexA))
                )
        }
    };

    /// <summary>
    /// The search distance is the unit's range plus one, so range 1 reaches two slots away. The
    /// result is None only when the slot is empty.
    /// </summary>
    public static Option<IEnumerable<(UnitIndex, FieldUnit)>> GetNeighbouringUnitsFromOwnerInRange(this FieldState fieldState, UnitIndex unitIndex, User owner) => 
    fieldState.units.value[unitIndex.value].Map(unit => unit.range + 1).
    Map(
        range => fieldState.units.GetNeighbouringUnits(unitIndex, range)
        .Filter(y => y.Item2.owner == owner));
    
    /// <summary>
    /// On equal hp the unit that comes first in index order is kept because the comparison is
    /// strict.
    /// </summary>
    public static Option<(UnitIndex, FieldUnit)> GetWeakestUnitFromOwnerInRange(this FieldState fieldState, User owner, UnitIndex unitIndex) => 
    fieldState.units.value[unitIndex.value].Map(unit => unit.range + 1).
    Bind(
        range => fieldState.units.GetNeighbouringUnits(unitIndex, range).
            Filter(y => y.Item2.owner == owner).
                Aggregate(Option<(UnitIndex, FieldUnit)>.None, (x, y) => 
                    x.Match(
                        Some: xt => y.Item2.hp < xt.Item2.hp ? Some(y) : x,
                        None: () => Some(y)
                    )));
}
