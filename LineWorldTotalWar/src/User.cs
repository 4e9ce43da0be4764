using LanguageExt;
using static LanguageExt.Prelude;

public enum User { Player1, Player2 }

public static class UserExt {
    /// <summary>
    /// Player1 advances toward higher indices, and Player2 toward lower ones.
    /// </summary>
    public static int UnitMoveDirection(this User user) => user.DefaultCase(+1, -1);

    public static User GetOpponent(this User user) => user.DefaultCase(User.Player2, User.Player1);

    public static T DefaultCase<T>(this User user, T forPlayer1, T forPlayer2) => user switch {
        User.Player1 => forPlayer1,
        User.Player2 => forPlayer2,
        _ => throw new ArgumentOutOfRangeException(nameof(user), user, null)
    };

    /// <summary>
    /// The player pressed Escape to leave the game.
    /// </summary>
    public record ExitConsole;

    public record ConsoleKeyBinding<T>(T key1, T key2, T key3) {
        public Option<T> this[ConsoleKey key] => map.Find(key);
        public Map<ConsoleKey, T> map => Map((ConsoleKey.D1, key1), (ConsoleKey.D2, key2), (ConsoleKey.D3, key3));
    }

    public record TurnMoveBinding<T>(T spawnWarrior, T spawnArcher, T spawnCleric) {
        public Option<T> this[TurnMove turnMove] => map.Find(turnMove);
        public Map<TurnMove, T> map => Map(
            (TurnMove.SpawnWarrior, spawnWarrior),
            (TurnMove.SpawnArcher, spawnArcher),
            (TurnMove.SpawnCleric, spawnCleric));
    }

    /// <summary>
    /// A spawn is possible when the player can afford the unit.
    /// </summary>
    public record TurnMoveValidation() : TurnMoveBinding<Func<FieldState, User, bool>>(
        (fieldState, player) => fieldState.CanAffordUnit(player, UnitName.Warrior),
        (fieldState, player) => fieldState.CanAffordUnit(player, UnitName.Archer),
        (fieldState, player) => fieldState.CanAffordUnit(player, UnitName.Cleric));

    /// <summary>
    /// Exact gold is enough: 15 gold buys a warrior and leaves 0.
    /// </summary>
    public static bool CanAffordUnit(this FieldState fieldState, User player, UnitName unitName) =>
        player.GetUnitSet()[unitName].Bind(v => v)
            .Exists(unit => unit.cost <= fieldState.GetPlayer(player).gold);

    public delegate Eff<RT, Either<TurnReturn, ExitConsole>> TurnMethod<RT>(FieldState fieldState, User player)
        where RT : struct, HasIO<RT>;

    /// <summary>
    /// Escape gives Right, and any other key is given back as Left.
    /// </summary>
    public static Eff<RT, Either<ConsoleKey, ExitConsole>> PollInput<RT>() where RT : struct, HasIO<RT> =>
        IO<RT>.ReadKey().Map(key => key == ConsoleKey.Escape
            ? Right<ConsoleKey, ExitConsole>(new ExitConsole())
            : Left<ConsoleKey, ExitConsole>(key));

    /// <summary>
    /// Reads on until one of keys is pressed, or Escape.
    /// </summary>
    public static Eff<RT, Either<ConsoleKey, ExitConsole>> PollValidInput<RT>(IEnumerable<ConsoleKey> keys)
        where RT : struct, HasIO<RT> =>
        PollInput<RT>().Bind(input => input.Match(
            _ => SuccessEff<RT, Either<ConsoleKey, ExitConsole>>(input),
            key => keys.Contains(key)
                ? SuccessEff<RT, Either<ConsoleKey, ExitConsole>>(input)
                : PollValidInput<RT>(keys)));
}
