/*
 * Drives the game. Each turn is a spawn phase for the current player, then an act phase in which
 * every unit on the field acts, and then the winner is derived from castle hp. Main carries the
 * state through a loop, alternating players until GetWinner reports a result.
 */
using LanguageExt;

public static class Game
{
	/// <summary>
	/// Player2's castle is checked first, so if both castles fall in the same act phase, Player1
	/// wins.
	/// </summary>
	public static WinState GetWinner(this FieldState fieldState) =>
		fieldState.players switch { (var player1, var player2) =>
			player2.hp <= 0 ? WinState.Player1 :
			player1.hp <= 0 ? WinState.Player2 :
			WinState.None };

	public static
		(FieldState fieldState,
		WinState winState,
		Option<Arr<FailedAction>> failedActions) DoTurn
			(this FieldState fieldState, TurnMove turnMove, User player) =>
				fieldState.DoSpawnPhase(turnMove, player).DoActPhase(player);

	public static FieldState DoSpawnPhase(this FieldState fieldState, TurnMove turnMove, User player) =>
		turnMove switch
		{
			TurnMove.SpawnWarrior => fieldState.SpawnUnit(UnitName.Warrior, player),
			TurnMove.SpawnArcher => fieldState.SpawnUnit(UnitName.Archer, player),
			TurnMove.SpawnCleric => fieldState.SpawnUnit(UnitName.Cleric, player),
			_ => fieldState
		};

	/// <summary>
	/// ActTurn runs units of both owners; the list of actions it returns is dropped here.
	/// </summary>
	public static
		(FieldState fieldState,
		WinState winState,
		Option<Arr<FailedAction>> failedActions) DoActPhase
			(this FieldState fieldState, User player) =>
				fieldState.ActTurn() switch
				{
					var (newFieldState, _, failedActions) =>
						(newFieldState, newFieldState.GetWinner(), failedActions)
				};
}

public static class Program
{
	/// <summary>
	/// Player1 moves first, and the players take turns until one of the castles falls.
	/// </summary>
	public static void Main()
	{
		// Both players start with 300 gold and 100 hp, over FieldCount.Count empty cells.
		var fieldState = new FieldState(
			(new Player(gold: 300, hp: 100), new Player(gold: 300, hp: 100)),
			Enumerable.Repeat(Option<FieldUnit>.None, FieldCount.Count).ToArr().ToFieldUnits());
		var player = User.Player1;
		while (true)
		{
			// Player2 is prompted at the keyboard and Player1 is played by AITurn; ThrowIfFail
			// rethrows any failure from the effect.
			var result = UserExt.GetUserType(player)(fieldState, player).Run().ThrowIfFail();
			result.RedrawAll().Run().ThrowIfFail();
			if (result.winState != WinState.None)
				return;
			(fieldState, player) = (result.fieldState, player.GetOpponent());
		}
	}
}
