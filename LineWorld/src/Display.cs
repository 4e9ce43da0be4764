/*
 * Turns game state into console text and effects: the Render overloads build plain strings for the
 * field, the win state, failed actions and the key prompt, and the Eff methods write them.
 * RedrawAll runs its effects in sequence, so the field redraw clears the console before the errors
 * and win message are added.
 */
using LanguageExt;
using static LanguageExt.Prelude;

internal static class Display
{
	public static Eff<Unit> Redraw(this FieldState fieldState) =>
		IO.ClearConsole().Bind(_ => fieldState.Render().WriteLineToConsole());

	/// <summary>
	/// Clears the console and writes the field, then the failed actions, then the win message,
	/// which is skipped while nobody has won.
	/// </summary>
	public static Eff<Unit> RedrawAll(this
		(FieldState fieldState,
		WinState winState,
		Option<Arr<FailedAction>> failedActions) result) =>
		from _1 in result.fieldState.Redraw()
		from _2 in result.failedActions.Render().Match(x => x.WriteLineToConsole(), () => SuccessEff(unit))
		from _3 in result.winState.RenderToConsole()
		select unit;

	/// <summary>
	/// Each cell is four characters wide. An occupied cell is the indicator plus hp padded to three
	/// digits, e.g. 'a' at hp 50 gives "a50 ". An empty cell is "____". Hp above 999 gets no
	/// padding.
	/// </summary>
	public static string Render(this FieldState field) =>
		"State of the field: \n"
		+ string.Join(" ", field.units.markedUnits.data.Map(x =>
			x.Match(unit => $"{unit.indicator}{unit.hp}{unit.hp.MissingDigitsToSpace(3)}", () => "____"))) + "\n"
		+ $"{User.Player1}: {field.GetPlayer(User.Player1).gold} gold, {field.GetPlayer(User.Player1).hp} hp\n"
		+ $"{User.Player2}: {field.GetPlayer(User.Player2).gold} gold, {field.GetPlayer(User.Player2).hp} hp\n";

	public static string Render(this WinState winState) =>
		winState switch
		{
			WinState.None => "None of the players won",
			WinState.Player1 => "The first player won!",
			WinState.Player2 => "The second player won!",

			_ => throw new ArgumentOutOfRangeException(nameof(winState))
		};

	public static Eff<Unit> RenderToConsole(this WinState winState) =>
		winState switch
		{
			WinState.None => SuccessEff(unit),
			_ => winState.Render().WriteLineToConsole()
		};

	/// <summary>
	/// Costs are read from the player's own unit set, so the prompt follows the templates in Units.
	/// </summary>
	public static string UserTypeInputText (this User player) =>
		$"{player}, enter your move\n" +
			$"Key 1 - spawn a warrior (cost - {player.GetUnitSet()[UnitName.Warrior].cost} gold)\n" +
			$"Key 2 - spawn an archer (cost - {player.GetUnitSet()[UnitName.Archer].cost} gold)\n" +
			$"Key 3 - spawn a cleric (cost - {player.GetUnitSet()[UnitName.Cleric].cost} gold)\n";

	/// <summary>
	/// Aggregate needs at least one element, and ActTurn only builds Some after adding a failure,
	/// so the list joined here is not empty.
	/// </summary>
	public static Option<string> Render(this Option<Arr<FailedAction>> errors) =>
		errors.Map(x => "There were some errors:\n" + x.Select(x => x.Render()).Aggregate((x, y) => $"{x}\n{y}"));

	/// <summary>
	/// The owner is read from the field stored in the failure, the state before the failed action;
	/// an empty cell gives an empty owner.
	/// </summary>
	public static string Render(this FailedAction failedAction) =>
		$"  User {failedAction.fieldState.GetUnit(failedAction.unitIndex).Match(x => x.owner.ToString(), () => "")}: " +
		$"{failedAction.unitAction}, {failedAction.unitIndex} → {failedAction.error}";
}
