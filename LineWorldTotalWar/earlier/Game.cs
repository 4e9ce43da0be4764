/*
 * Runs one turn for a player in two phases. The spawn phase places the chosen unit, then the act
 * phase applies buff actions, lets the units act and checks for a winner. Results use Either with
 * the success value on the Left and the Exception on the Right, so BindLeft and MapLeft continue
 * only on success. A failure in either phase carries its exception out unchanged.
 */
using System;
using System.Linq;
using LanguageExt;
using static LanguageExt.Prelude;
using static TurnAction;
using static Units;


public static class Game
{
    /// <summary>
    /// Item1 is the user's side and Item2 the AI's. The side still above zero hp wins, and when
    /// both are at zero or below the result is None, a draw.
    /// </summary>
    public static Option<Winner> GetWinner(this FieldState fieldState) => 
        (fieldState.players.Item1.hp, fieldState.players.Item2.hp) switch {
            (> 0, <= 0) => Some(Winner.User),
            (<= 0, > 0) => Some(Winner.AI),
            (<= 0, <= 0) => None,
            _ => throw new InvalidOperationException($"The winner could not be resolved and was not a draw... - {fieldState}")
        };

    /// <summary>
    /// The act phase runs only if spawning produced a state. A spawn exception is returned without
    /// acting.
    /// </summary>
    public static Either<TurnReturn, Exception> DoTurn(this FieldState fieldState, Option<TurnMove> turnMove, User player) =>
        fieldState.DoSpawnPhase(turnMove, player).
        BindLeft(fieldState2 => fieldState2.DoActPhase(player));
    
    /// <summary>
    /// Inside the query the usual LanguageExt convention holds, with errors on the Left. A missing
    /// move, an index that cannot be converted, or a null from Move all become exceptions. The unit
    /// currently in the player's castle slot of the original state is then inserted at a castle
    /// slot of the spawned state, and an empty castle slot throws. The final Match swaps the sides
    /// to this file's success-on-Left convention.
    /// </summary>
    public static Either<FieldState, Exception> DoSpawnPhase(this FieldState fieldState, Option<TurnMove> turnMove, User player) => 
        (
        from spawnedState in turnMove
                            .ToEither( () => new ArgumentNullException($"Input move is null? - {fieldState} - {turnMove}") as Exception)
                            .Bind( tM => tM.ToUnitIndexWithNullCast().
                                ToEither( () => new ArgumentOutOfRangeException($"Input move index is out of bounds? - {fieldState} - {turnMove}") as Exception)
                            ).
                            Bind(tMI => 
                                Optional(
                                    tMI.
                                    Move(fieldState.GetPlayer(player).gold, turnMove.Map(t => t.move)).
                                    GetUnitIndexAlteredPlayerSpawnNeighbours(fieldState, player)
                                ).
                                ToEither(() => new ArgumentNullException($"The unit cannot be created?? tMI value - {fieldState} - {turnMove})") as Exception)
                            )
        from insertedState in spawnedState.InsertUnitAtCastle(fieldState.units.value[player.CastleUnitIndex().value].IfNoneUnsafe(() => throw new InvalidOperationException("Player Castle was not present!?")))
                            .ToEither(() => new InvalidOperationException($"The state was already full!? - " + (fieldState, turnMove) ) as Exception)
        select
            insertedState
        ).Match(
            Right: insertedState => Left<FieldState, Exception>(insertedState),
            Left: error => Right<FieldState, Exception>(error)
        );

    /// <summary>
    /// A buff failure is rendered into an InvalidOperationException message. DefaultCase picks the
    /// acting player's side the same way GetPlayer does. Only if that side still has hp above zero
    /// does ActTurn run. Otherwise the buffed state is returned together with its winner.
    /// </summary>
    public static Either<TurnReturn, Exception> DoActPhase(this FieldState fieldState, User player) =>
        fieldState.ApplyBuffActions().
        Map(failed => new InvalidOperationException(failed.Render()) as Exception).
        BindLeft(buffFilteredAction =>
            player.DefaultCase(
                Some(buffFilteredAction).Filter(field => field.players.Item1.hp > 0),
                Some(buffFilteredAction).Filter(field => field.players.Item2.hp > 0)
            ).Match(
                Some: alive => alive.ActTurn().
                    Map(failed => new InvalidOperationException(failed.Render()) as Exception).
                    MapLeft(nextState => new TurnReturn((nextState, nextState.GetWinner()))),
                None: () => Left<TurnReturn, Exception>(new TurnReturn((buffFilteredAction, buffFilteredAction.GetWinner())))
            ));
}
