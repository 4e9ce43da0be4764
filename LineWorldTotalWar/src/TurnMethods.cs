/*
 * Runs one turn of the line-war game for a player, either from keyboard input or from a random
 * valid move, and then redraws the field. Each turn has a spawn phase followed by an act phase.
 * The final result passes through RedrawTurnAction, which redraws a normal TurnReturn and returns
 * it as Left. It rethrows an exception result, while a user's exit request comes back as Right.
 */
using LanguageExt;
using static LanguageExt.Prelude;
using static UserExt;
using System;
using System.Collections.Generic;
using System.Linq;

public static class TurnMethods
{
    /// <summary>
    /// Spawn moves the user can pick by key; GetPossibleInputs and UserTurn both look keys up
    /// through this binding.
    /// </summary>
    public record TurnMoveBinding() :
        ConsoleKeyBinding<TurnMove>(
            TurnMove.SpawnWarrior,
            TurnMove.SpawnArcher,
            TurnMove.SpawnCleric
        );

    /// <summary>
    /// Offers the three turn strategies as a console-key choice: keyboard-driven, single-step AI
    /// and AI with a visible spawn step.
    /// </summary>
    public record TurnMethodBinding<RT>() :
        ConsoleKeyBinding<TurnMethod<RT>>(
            new TurnMethod<RT>(UserTurn<RT>),
            new TurnMethod<RT>(AITurn<RT>),
            new TurnMethod<RT>(AITurnInPhases<RT>)
        ) where RT : struct, HasIO<RT>;

    /// <summary>
    /// Only keys from GetPossibleInputs are accepted. A key whose bound move is missing or fails
    /// validation skips spawning, and the act phase runs on the unchanged field. A successful spawn
    /// is redrawn and held for 500 ms before acting, while a spawn error is thrown as an exception.
    /// </summary>
    public static Eff<RT, Either<TurnReturn, ExitConsole>> UserTurn<RT>
        (this FieldState fieldState, User player)
        where RT : struct, HasIO<RT> =>
        UserExt.PollValidInput<RT>(GetPossibleInputs(fieldState, player))
            .Bind(either => either
                .Match<Eff<RT, Either<TurnReturn, ExitConsole>>>(
                    quitGame => Eff(() => Right<TurnReturn, ExitConsole>(quitGame)),
                    key => new TurnMoveBinding()[key]
                        .Where(turnMove =>
                            new TurnMoveValidation()[turnMove]
                            .Match(v => v(fieldState, player), false))
                        .Map(turnMove => Game.DoSpawnPhase(fieldState, turnMove, player))
                        .Match<Eff<RT, FieldState>>(
                            spawnPhaseResult => spawnPhaseResult
                                .Match<Eff<RT, FieldState>>(
                                    error => throw new Exception(error.ToString()),
                                    newFieldState => Display.Redraw<RT>(newFieldState)
                                        .Bind(_ => ExtensionMethods.Sleep(500))
                                        .Map(_ => newFieldState)),
                            () => Eff(() => fieldState))
                        .Map(spawnedFieldState => Game.DoActPhase(spawnedFieldState, player))
                        .Bind(RedrawTurnAction<RT>))
            );

    /// <summary>
    /// Picks a random valid move and runs spawn and act together through Game.DoTurn, so no
    /// intermediate spawn frame is shown.
    /// </summary>
    public static Eff<RT, Either<TurnReturn, ExitConsole>> AITurn<RT>
        (this FieldState fieldState, User player)
        where RT : struct, HasIO<RT> =>
          fieldState.GetPossibleMoves(player)
                    .GetRandom()
                    .WithRuntime<RT>()
                    .Map(turnMove => Game.DoTurn(fieldState, turnMove, player)) // Either<TurnReturn, System.Exception>
                    .Bind(RedrawTurnAction<RT>);

    /// <summary>
    /// Spawns first and shows that state for 500 ms only when a move was actually picked. The act
    /// phase then always runs on the spawned state.
    /// </summary>
    public static Eff<RT, Either<TurnReturn, ExitConsole>> AITurnInPhases<RT>
        (this FieldState fieldState, User player)
        where RT : struct, HasIO<RT> =>
        GetPossibleMoves(fieldState, player)
            .GetRandom()
            .WithRuntime<RT>()
            .Map(
                turnMove => (turnMove, Game
                    .DoSpawnPhase(fieldState, turnMove, player)
                    .Match<FieldState>(
                        error => { throw new Exception(error.ToString()); },
                        spawnedFieldState => spawnedFieldState)
                ))
            .SelectMany(
                tpl => tpl.Item1
                             .Match<Eff<RT, Unit>>(
                                m => Display.Redraw<RT>(tpl.Item2)
                                             .Bind(_ => ExtensionMethods.Sleep(500)),
                                Eff(() => unit)
                             ),
                (tpl, _) => Game.DoActPhase(tpl.Item2, player)
            )
            .Bind(RedrawTurnAction<RT>);

    /// <summary>
    /// The redraw happens before the result is converted, so an exception result skips drawing and
    /// is only thrown once the effect runs.
    /// </summary>
    static Eff<RT, Either<TurnReturn, ExitConsole>> RedrawTurnAction<RT>
        (this Either<TurnReturn, Exception> turnResult)
        where RT : struct, HasIO<RT> =>
        turnResult
            .Match<Eff<RT, Unit>>(
                m => Eff(() => unit),
                result => Display.RedrawAll<RT>(result.result.Item1, result.result.Item2)
            )
            .Select(_ => turnResult
                .Match<Either<TurnReturn, ExitConsole>>(
                    error => throw error,
                    result => Left<TurnReturn, ExitConsole>(result)
                ));

    /// <summary>
    /// Spacebar is always offered, even when no spawn move is valid, so the player can still end
    /// the spawn step.
    /// </summary>
    static IEnumerable<ConsoleKey> GetPossibleInputs(this FieldState fieldState, User player) =>
        new TurnMoveBinding()
            .map
            .Where(turnMove =>
                new TurnMoveValidation()[turnMove]
                .Match(v => v(fieldState, player), false)
            ).Keys
            .Append(ConsoleKey.Spacebar);

    /// <summary>
    /// A move counts as possible only if its validator exists and returns true for this field and
    /// player. A missing validator counts as false.
    /// </summary>
    static IEnumerable<TurnMove> GetPossibleMoves(this FieldState fieldState, User player) =>
        new TurnMoveValidation()
            .map
            .Keys
            .Where(turnMove =>
                new TurnMoveValidation()[turnMove]
                .Match(
                    v => v(fieldState, player),
                    false)
            );
}
