/*
 * Drives one turn as an Eff over runtime RT. Proc.UntilMatch is given a prompt writer, a move
 * reader and an invalid-move message. The chosen move goes to DoTurn or its phases. The
 * success-on-Left Either is turned into Fin, so a turn exception fails the whole Eff. RedrawAll
 * then draws the field, waits for a key and prints the result when there is a winner. These
 * methods only ever produce the Left case, never ExitConsole.
 */
using LanguageExt;
using LanguageExt.Common;
using static LanguageExt.Prelude;
using System.Linq;
using static Units;
using static TurnAction;
using static UnitExt;

public static class TurnMethods
{
    /// <summary>
    /// The move comes from the keyboard through UserExt.ReadKeyToConMove.
    /// </summary>
    public static Eff<RT, Either<TurnReturn, UserExt.ExitConsole>> UserTurn<RT>(this FieldState fieldState, User player)
    where RT : struct, HasIO<RT> =>
    from consoleInputLike in Proc.UntilMatch(
                                _ => IO<RT>.WriteToConsole(player.UserTypeInputText()),
                                _ => UserExt.ReadKeyToConMove(),
                                _ => IO<RT>.WriteLineToConsole("Invalid move registered!!"))
    from nextState in EffMaybe<RT, TurnReturn>(_ => 
                                fieldState.DoTurn(consoleInputLike, player).Match(
                                    Left: turnReturn => FinSucc(turnReturn),
                                    Right: ex => FinFail<TurnReturn>(Error.New(ex)))
                            )
    from _2 in nextState.result.Item1.RedrawAll<RT>(nextState.result.Item2)
    select Left<TurnReturn, UserExt.ExitConsole>(nextState);

    /// <summary>
    /// Same flow as UserTurn, but the move comes from AIExt.ReadKeyToConMove(false). The prompt is
    /// still written.
    /// </summary>
    public static Eff<RT, Either<TurnReturn, UserExt.ExitConsole>> AITurn<RT>(this FieldState fieldState, User player)
    where RT : struct, HasIO<RT> =>
    from consoleInputLike in Proc.UntilMatch(
                                _ => IO<RT>.WriteToConsole(player.UserTypeInputText()),
                                _ => AIExt.ReadKeyToConMove(false),
                                _ => IO<RT>.WriteLineToConsole("Invalid move registered!!"))
    from nextState in EffMaybe<RT, TurnReturn>(_ => 
                                fieldState.DoTurn(consoleInputLike, player).Match(
                                    Left: turnReturn => FinSucc(turnReturn),
                                    Right: ex => FinFail<TurnReturn>(Error.New(ex)))
                            )
    from _2 in nextState.result.Item1.RedrawAll<RT>(nextState.result.Item2)
    select Left<TurnReturn, UserExt.ExitConsole>(nextState);

    /// <summary>
    /// Splits the turn into separate spawn and act phases so each can be seen. There are three
    /// redraws, each waiting for a key: one before input, one after spawning, and one after acting.
    /// Only the last receives the winner. The first binding holds only the unit from that first
    /// redraw.
    /// </summary>
    public static Eff<RT, Either<TurnReturn, UserExt.ExitConsole>> AITurnInPhases<RT>(this FieldState fieldState, User player)
    where RT : struct, HasIO<RT> =>
    from consoleInputLike in fieldState.RedrawAll<RT>(None)
    from turnMove in Proc.UntilMatch(
                                _ => IO<RT>.WriteToConsole(player.UserTypeInputText()),
                                _ => AIExt.ReadKeyToConMove(false),
                                _ => IO<RT>.WriteLineToConsole("Invalid move registered!!"))
    from nextState in EffMaybe<RT, FieldState>(_ => 
                                fieldState.DoSpawnPhase(turnMove, player).Match(
                                    Left: spawnedState => FinSucc(spawnedState),
                                    Right: ex => FinFail<FieldState>(Error.New(ex)))
                            )
    from _li in nextState.RedrawAll<RT>(None)
    from tR in EffMaybe<RT, TurnReturn>(_ => 
                                nextState.DoActPhase(player).Match(
                                    Left: turnReturn => FinSucc(turnReturn),
                                    Right: ex => FinFail<TurnReturn>(Error.New(ex)))
                            )
    from _2 in tR.result.Item1.RedrawAll<RT>(tR.result.Item2)
    select Left<TurnReturn, UserExt.ExitConsole>(tR);
}
