/*
 * Decides how each turn's spawn choice is made. A TurnMethod reads or picks a TurnMove, checks
 * affordability through TurnMoveValidation and passes the move to DoTurn; an unaffordable or
 * unbound choice becomes TurnMove.None, and the act phase still runs. Player2 is prompted at the
 * keyboard and Player1 is played by AITurn.
 */
using LanguageExt;
using static LanguageExt.Prelude;

public enum User { Player1, Player2 }

public static class UserExt
{
	/// <summary>
	/// Player1 moves toward higher indices, Player2 toward lower ones.
	/// </summary>
	public static int UnitMoveDirection(this User user) =>
		user switch
		{
			User.Player1 => +1,
			User.Player2 => -1
		};

	public static User GetOpponent(this User user) =>
		user switch
		{
			User.Player1 => User.Player2,
			User.Player2 => User.Player1,
			_ => throw new ArgumentOutOfRangeException(nameof(user))
		};

	/// <summary>
	/// Every ConsoleKey gets an entry; keys other than 1, 2 and 3 map to TurnMove.None, so any of
	/// those keys passes PollValidInput.
	/// </summary>
	public static readonly Map<ConsoleKey, TurnMove> TurnMoveBindings =
		toMap(Enum<ConsoleKey>.Values.Select(x => x switch
		{
			ConsoleKey.D1 => (x, TurnMove.SpawnWarrior),
			ConsoleKey.D2 => (x, TurnMove.SpawnArcher),
			ConsoleKey.D3 => (x, TurnMove.SpawnCleric),
			_ => (x, TurnMove.None)
		}));

	public delegate bool TurnMovePossible(FieldState fieldState, User player);
	/// <summary>
	/// Holds one check per spawn move. The unit name is the move name without its first five
	/// letters, e.g. SpawnArcher gives Archer.
	/// </summary>
	public static readonly Map<TurnMove, TurnMovePossible> TurnMoveValidation =
		toMap(Enum<TurnMove>.Values.Where(x => x != TurnMove.None).Select(x => x switch
		// User can afford this unit
		{ TurnMove.SpawnWarrior or TurnMove.SpawnArcher or TurnMove.SpawnCleric
			=> (x, new TurnMovePossible((fieldState, player) => fieldState
			.CanAffordUnit(player, (UnitName)Enum.Parse(typeof(UnitName), Enum.GetName(x)!.Substring(5), false)))),
			_ => throw new ArgumentOutOfRangeException(nameof(x))
		}));

	/// <summary>
	/// Equal gold is enough: 100 gold buys a 100-gold archer.
	/// </summary>
	public static bool CanAffordUnit(this FieldState fieldState, User player, UnitName unitName) =>
		player.GetUnitSet()[unitName] switch
		{ var unit => fieldState.GetPlayer(player) switch
		{ var playerState => unit.cost <= playerState.gold
		} };

	public static Eff<(FieldState fieldState, WinState winState, Option<Arr<FailedAction>> failedActions)> UserTurn(
		this FieldState fieldState, User player) =>
			from _1 in ($"Current player: {player}\n"
				+ "Field at current state:\n" + $"{fieldState.Render()}\n"
				+ "Move options:\n"
				+ $"{player.UserTypeInputText()}").WriteToConsole()
			from move in Eff(() => TurnMoveBindings[PollValidInput(TurnMoveBindings.Keys)])
			let movePossible = TurnMoveValidation.Find(move).Map(isPossible => isPossible(fieldState, player))
			from _2 in movePossible.Match(
				// User wants to make a possible move
				possible => possible
					? "Diiiiiiiing!\n".WriteToConsole()
					: $"But you can't afford {move.ToString().Substring(5)}, no spawn…\n".WriteToConsole(),
				() => "But this key isn't binded to any action…\n".WriteToConsole())
			select fieldState.DoTurn(movePossible.IfNone(false) ? move : TurnMove.None, player);

	/// <summary>
	/// Picks a random affordable spawn; when none is affordable, it still runs the act phase with
	/// TurnMove.None.
	/// </summary>
	public static Eff<(FieldState fieldState, WinState winState, Option<Arr<FailedAction>> failedActions)> AITurn(
		this FieldState fieldState, User player) =>
			from found in Eff(() => TurnMoveValidation.Filter(moveIsPossible =>
				moveIsPossible(fieldState, player)).Keys.ToList())
			select fieldState.DoTurn(found.Count switch
			{
				// Spawn nothing when no unit is affordable
				0 => TurnMove.None,
				_ => found.GetRandom()
			}, player);

	/// <summary>
	/// Prints the prompt first, and when nothing is affordable calls DoActPhase directly, skipping
	/// the spawn phase.
	/// </summary>
	public static Eff<(FieldState fieldState, WinState winState, Option<Arr<FailedAction>> failedActions)> AITurnInPhases(
		this FieldState fieldState, User player) =>
			from _1 in ($"Current player: {player}\n"
				+ "Field at current state:\n" + $"{fieldState.Render()}\n"
				+ "Move options:\n"
				+ $"{player.UserTypeInputText()}").WriteToConsole()
			from found in Eff(() => TurnMoveValidation.Filter(moveIsPossible =>
				moveIsPossible(fieldState, player)).Keys.ToList())
			select found.Count switch
			{
				0 => fieldState.DoActPhase(player),
				_ => fieldState.DoTurn(found.GetRandom(), player)
			};

	public delegate
		Eff<(FieldState fieldState, WinState winState,
		Option<Arr<FailedAction>> failedActions)>
		TurnMethod(FieldState fieldState, User player);

	/// <summary>
	/// Any value other than Player2 is played by AITurn.
	/// </summary>
	public static TurnMethod GetUserType(User player) =>
		player switch
		{
			User.Player2 => (fs, p) => fs.UserTurn(p),
			_ => (fs, p) => fs.AITurn(p)
		};

	/// <summary>
	/// ReadKey(true) does not echo the pressed key.
	/// </summary>
	public static ConsoleKey PollInput() =>
		Console.ReadKey(true).Key;

	/// <summary>
	/// Blocks until a key contained in keys is pressed.
	/// </summary>
	public static ConsoleKey PollValidInput(IEnumerable<ConsoleKey> keys)
	{
		while (true) // validation loop
		{
			// binded to a move
			if (PollInput() is ConsoleKey input && keys.Contains(input))
				return input;
		}
	}
}
