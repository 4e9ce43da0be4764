/*
 * Runs one turn: an optional move spawns a unit for the player, then ActTurn moves the board and
 * the player earns gold, and finally hit points decide any winner. Results are Either values with
 * success on the Left and an Exception on the Right, and Either.Match takes the Right handler
 * first.
 */
using static LanguageExt.Prelude;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static UserExt;

using static FieldStateExt;

public static class Game {
    /// <summary>
    /// Player 2 at zero hp or below means Player 1 wins, even if both are down; otherwise None.
    /// </summary>
    public static Option<Winner> GetWinner(this FieldState fieldState) =>
        (fieldState.players.Item1.hp, fieldState.players.Item2.hp) switch {
            (_, <= 0) => Winner.Player1,
            (<= 0, > 0) => Winner.Player2,
            _ => default,
        };

    public static Either<TurnReturn, Exception> DoTurn(
        this FieldState fieldState,
        Option<TurnMove> turnMove,
        User player) =>
        fieldState.DoSpawnPhase(turnMove, player)
            .Match(error => error, v => v.DoActPhase(player));

    /// <summary>
    /// With no move the state passes through unchanged; a move with no bound unit name becomes an
    /// error.
    /// </summary>
    public static Either<FieldState, Exception> DoSpawnPhase(
        this FieldState fieldState,
        Option<TurnMove> turnMove,
        User player) =>
        turnMove.Match(
            move => new UnitNameBinding()[move].Match(
                v => SpawnUnit(fieldState, v, player),
                Right<FieldState, Exception>(
                    new Exception($"Missing TurnMove for unit name {move}"))),
            fieldState);

    /// <summary>
    /// The unit lookup yields a nested Option flattened by Bind; if InsertUnitAtCastle returns
    /// None, the unchanged state is returned and no gold is spent.
    /// </summary>
    internal static Either<FieldState, Exception> SpawnUnit(FieldState fieldState,
        UnitName unitName,
        User owner) =>
        Units.GetUnitSet(owner)[unitName]
        .Bind(v => v)
        .Match(
            unit => Turn.InsertUnitAtCastle(fieldState, unit)
                .Map(v => v.AddPlayerGold(owner, -unit.cost))
                .IfNone(fieldState),
            Right<FieldState, Exception>(
                new Exception($"Failed to spawn unit {unitName}")));

    /// <summary>
    /// On success the player gains 10 gold and the new state is paired with GetWinner; a failure is
    /// rendered by Display.Render into the exception message.
    /// </summary>
    public static Either<TurnReturn, Exception> DoActPhase(
        this FieldState fieldState,
        User player) =>
        Turn.ActTurn(fieldState)
                .MapLeft(m => m.AddPlayerGold(player, 10))
                .Match(
                    error => new
                        Exception(Display.Render(error)),
                    v => Left<TurnReturn, Exception>(
                            new((v, v.GetWinner())))
        );

    /// <summary>
    /// Passes Warrior, Archer and Cleric, in that order, to TurnMoveBinding, whose indexer
    /// DoSpawnPhase uses to turn a move into a unit name.
    /// </summary>
    public record UnitNameBinding : TurnMoveBinding<UnitName>
    {
        public UnitNameBinding() : base(
            UnitName.Warrior,
            UnitName.Archer,
            UnitName.Cleric
        )
        { }

    }

}
