/*
 * Holds the game state as a record struct of the two players and the unit slots. Each helper
 * returns a changed copy made with with and leaves the given state as it was. DefaultCase chooses
 * Item1 or Item2 for an owner, the same way in every helper.
 */
using LanguageExt;
using static LanguageExt.Prelude;

public record struct FieldState((Player, Player) players, FieldUnits units);


public static class FieldStateExt
{
    public static Player GetPlayer(this FieldState fieldState, User owner) => 
        owner.DefaultCase(fieldState.players.Item1, fieldState.players.Item2);
    public static FieldState SetPlayer(this FieldState fieldState, User owner, Player player) =>
        fieldState with 
        { 
            players = owner.DefaultCase(fieldState.players with { Item1 = player }, fieldState.players with { Item2 = player }) 
        };
    /// <summary>
    /// A negative amount lowers gold, and nothing clamps the result at zero.
    /// </summary>
    public static FieldState AddPlayerGold(this FieldState fieldState, User owner, int gold) =>
        fieldState with 
        {
            players = 
                owner.DefaultCase(( fieldState.players.Item1 with { gold  = fieldState.players.Item1.gold + gold } , fieldState.players.Item2 ), ( fieldState.players.Item1 , fieldState.players.Item2 with { gold  = fieldState.players.Item2.gold + gold }))
        };
    /// <summary>
    /// Negative health deals damage, and hp may drop below zero. GetWinner treats zero or below as
    /// dead.
    /// </summary>
    public static FieldState AddPlayerHealth(this FieldState fieldState, User owner, int health) =>
        fieldState with 
        {
            players = 
                owner.DefaultCase(( fieldState.players.Item1 with { hp  = fieldState.players.Item1.hp + health } , fieldState.players.Item2 ), ( fieldState.players.Item1 , fieldState.players.Item2 with { hp  = fieldState.players.Item2.hp + health }))
        };
    public static Option<FieldUnit> GetUnit(this FieldState fieldState, UnitIndex index) => 
        fieldState.units.value[index.value];
    /// <summary>
    /// Passing None clears the slot. Any unit already at that slot is overwritten.
    /// </summary>
    public static FieldState SetUnit(this FieldState fieldState, Option<FieldUnit> unit, UnitIndex index) => 
        fieldState with
        {
            units = fieldState.units with { markedUnits = fieldState.units.markedUnits.transformUNSAFE(data => data.SetItem(index.value, unit)) }
        };
}
