/*
 * Defines the unit records and the turn routines that place units, find nearby clerics and run
 * every slot's action. ClericUnit extends FieldUnit with healing and cooldown fields. ActTurn
 * threads one FieldState through the actions of all slots and stops at the first FailedAction.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LanguageExt;
using static LanguageExt.Prelude;
using static TurnAction;
using static UnitExt;
using static Marked;

public record FieldUnit(
            User owner,
            UnitName name,
            char indicator,          
            int cost,
            int damage,
            int hp,
            int range                  
);

/// <summary>
/// ToCleric builds these with healing 3, healCooldown 0 and maxCooldown 8.
/// </summary>
public record ClericUnit(
            User owner,
            UnitName name,
            char indicator,          
            int cost,
            int damage,
            int hp,
            int range,
            int healing, 
            int healCooldown,
            int maxCooldown 
) : FieldUnit(owner, name, indicator, cost, damage, hp, range);

internal static class Turn
{
    
    /// <summary>
    /// Clerics are marked against TEN_UNITS and other units against THREE_UNITS. AI units use 4,
    /// and any other owner uses 5. The Option wraps a Some that is only mapped, so the result is
    /// Some.
    /// </summary>
    public static Option<FieldState> InsertUnitAtCastle(this FieldState fieldState, FieldUnit unit) => 
        Some(unit switch {
            ClericUnit cleric when cleric.owner == User.AI => 
                new UnitIndex((4).mark(FieldCount.TEN_UNITS)),
            ClericUnit cleric when cleric.owner == User.Player => 
                new UnitIndex((5).mark(FieldCount.TEN_UNITS)),
            var u when u.owner == User.AI => 
                new UnitIndex((4).mark(FieldCount.THREE_UNITS)),
            _ => new UnitIndex((5).mark(FieldCount.THREE_UNITS))
        }).Map(otherState => fieldState.SetUnit(unit, otherState));
    
    
    /// <summary>
    /// SetUnit returns a plain FieldState, so the result is Some.
    /// </summary>
    public static Option<FieldState> InsertUnit(this FieldState fieldState, FieldUnit unit, UnitIndex index) => 
        fieldState.SetUnit(unit, index);

    /// <summary>
    /// Slots below 3 search only slots 0 to 2 for AI units, and any other slot searches slots 3 and
    /// up for Player units. Only units that ToCleric accepts, meaning Cleric-named ones, pass. The
    /// distance must be between 1 and neighboursToGet, so the slot itself is excluded. For example,
    /// index 4 with 2 covers distances to slots 2 through 6, of which only 3, 5 and 6 lie on the
    /// searched side.
    /// </summary>
    public static IEnumerable<(UnitIndex, FieldUnit)> GetNeighbouringUnits(this FieldUnits units, UnitIndex unitIndex, int neighboursToGet) => 
        unitIndex.value switch {
            < 3 => from t in units.WithIndices()
                    where t.value.Bind(field => field.ToCleric()).IsSome
                    where t.index.value < 3
                    where t.value.IsSome
                    where Math.Abs(unitIndex.value - t.index.value) <= neighboursToGet && Math.Abs(unitIndex.value - t.index.value) > 0
                    where t.value.IfNoneUnsafe(() => throw new InvalidOperationException("unit cannot be None") ).owner == User.AI
                    select (t.index, t.value.IfNoneUnsafe(() => throw new InvalidOperationException("unit cannot be None")) ),
            _  => from t in units.WithIndices()
                    where t.value.Bind(field => field.ToCleric()).IsSome
                    where t.index.value >= 3
                    where t.value.IsSome
                    where Math.Abs(unitIndex.value - t.index.value) <= neighboursToGet && Math.Abs(unitIndex.value - t.index.value) > 0
                    where t.value.IfNoneUnsafe(() => throw new InvalidOperationException("unit cannot be None") ).owner == User.Player
                    select (t.index, t.value.IfNoneUnsafe( () => throw new InvalidOperationException("unit cannot be None")) ),
        };

    /// <summary>
    /// Each slot is paired with its UnitIndex, and a conversion failure throws. Reverse makes the
    /// highest slot act first. BindLeft skips every remaining slot once a FailedAction appears. The
    /// unit handed to AtAction is read from the starting state, not from the state left by earlier
    /// actions.
    /// </summary>
    public static Either<FieldState, FailedAction> ActTurn(this FieldState fieldState) => 
        fieldState.units.value.
        Select((u, i) => (u, i.ToUnitIndex().IfNoneUnsafe(() => throw new ArgumentOutOfRangeException("Range was out of bounds!??")) )).
        Reverse().
            Aggregate(
                Left<FieldState, FailedAction>(fieldState), 
                (state, actionIndex) => state.BindLeft(kState => kState.AtAction(actionIndex.Item1, actionIndex.Item2.value))
            );
}
