/*
 * Sets up a two-player match and drives it turn by turn until it stops. Main first asks each side
 * for a turn method, and gives up if either choice comes back None. The loop state is an Option of
 * the field and the player to move. None ends the loop, which happens when a turn effect yields
 * Right or when the second item of a turn's result is Some.
 */
using LanguageExt;
using static LanguageExt.Prelude;
using static UserExt;

public static class Program {
    /// <summary>
    /// Both sides start from this one value, and Player is a record struct, so each tuple slot
    /// holds its own copy.
    /// </summary>
    static readonly Player StartingPlayer = new(gold: 50, hp: 50);
    /// <summary>
    /// Its key set is exactly what PollValidInput accepts in ChooseTurnMethod.
    /// </summary>
    static readonly TurnMethods.TurnMethodBinding<LiveRuntime> TurnMethodBinding = new();

    /// <summary>
    /// Asks which TurnMethod plays each side, then plays from Player1 on, the sides taking turns,
    /// until a castle falls or Escape is pressed.
    /// </summary>
    public static void Main() =>
        (from player1Turn in ChooseTurnMethod(User.Player1)
         from player2Turn in ChooseTurnMethod(User.Player2)
         select (player1Turn, player2Turn))
        .IfSome(turnMethods => {
            // Seeds the loop with FieldCount.Count empty slots and Player1 to move.
            Option<(FieldState, User)> turn = (
                new FieldState(
                    (StartingPlayer, StartingPlayer),
                    Enumerable.Repeat(Option<FieldUnit>.None, FieldCount.Count).ToArr().ToFieldUnits()),
                User.Player1);
            // ThrowIfFail turns a failed effect into an exception that ends Main.
            while (turn.Case is (FieldState fieldState, User player))
                turn = player.DefaultCase(turnMethods.player1Turn, turnMethods.player2Turn)(fieldState, player)
                    .Run(new LiveRuntime())
                    .ThrowIfFail()
                    .Match(
                        Right: _ => None,
                        Left: turnReturn => turnReturn.result.Item2.IsSome
                            ? None
                            : Some((turnReturn.result.Item1, player.GetOpponent())));
        });

    /// <summary>
    /// None when Escape is pressed.
    /// </summary>
    static Option<TurnMethod<LiveRuntime>> ChooseTurnMethod(User player) =>
        IO<LiveRuntime>.WriteLineToConsole($"{player}: 1 at the keyboard, 2 AI, 3 AI in phases, Escape quits")
            .Bind(_ => PollValidInput<LiveRuntime>(TurnMethodBinding.map.Keys))
            .Run(new LiveRuntime())
            .ThrowIfFail()
            .Match(
                Right: _ => None,
                Left: key => TurnMethodBinding[key]);
}
