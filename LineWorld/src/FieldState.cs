/*
 * Holds the immutable game state, two players and the cells, and gives copy-on-write accessors
 * over it. Each setter returns a new FieldState with one player slot or one cell replaced. The
 * gold, health and spawn helpers are built from GetPlayer with SetPlayer, or from SetUnit.
 */
using LanguageExt;

public readonly record struct FieldState(
	(Player player1, Player player2) players,
	FieldUnits units);

public static class FieldStateExt
{
	public static Player GetPlayer(this FieldState fieldState, User owner) =>
		owner switch
		{
			User.Player1 => fieldState.players.player1,
			User.Player2 => fieldState.players.player2,
			_ => throw new ArgumentOutOfRangeException(nameof(owner))
		};

	public static FieldState SetPlayer(this FieldState fieldState,
		User owner, Player player) =>
			fieldState.players switch
			{
				var (player1, player2) => owner switch
				{
					User.Player1 => fieldState with { players = (player, player2) },
					User.Player2 => fieldState with { players = (player1, player) },
					_ => throw new ArgumentOutOfRangeException(nameof(owner))
				}
			};

	/// <summary>
	/// Negative amounts deduct gold; the result is not clamped.
	/// </summary>
	public static FieldState AddPlayerGold(this FieldState fieldState, User owner, int gold) =>
		fieldState.SetPlayer(owner, fieldState.GetPlayer(owner).AddGold(gold));

	public static FieldState AddPlayerHealth(this FieldState fieldState, User owner, int health) =>
		fieldState.SetPlayer(owner, fieldState.GetPlayer(owner).AddHealth(health));

	public static Option<FieldUnit> GetUnit(
		this FieldState fieldState, UnitIndex index) =>
			fieldState.units.markedUnits.data[index.markedIndex.data];

	/// <summary>
	/// Arr.SetItem returns a new array, and transformUNSAFE marks it as field-sized again without a
	/// check; this holds because the length does not change.
	/// </summary>
	public static FieldState SetUnit(
		this FieldState fieldState, Option<FieldUnit> unit, UnitIndex index) =>
			fieldState with
			{
				units = fieldState.units with
				{
					markedUnits = fieldState.units.markedUnits.transformUNSAFE(
						array => array.SetItem(index.markedIndex.data, unit))
				}
			};

	/// <summary>
	/// Gold is deducted only when the castle cell was free; if that cell is occupied, the state
	/// comes back untouched. Affordability is not checked here, so callers validate first.
	/// </summary>
	public static FieldState SpawnUnit(this FieldState fieldState, UnitName unitName, User owner) =>
		owner.GetUnitSet()[unitName] switch
		{
			var unit => fieldState.InsertUnitAtCastle(unit).Match(
				x => x.AddPlayerGold(owner, -unit.cost),
				() => fieldState)
		};
}
