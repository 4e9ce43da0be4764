/*
 * Defines the unit records and the position and hp rules they follow. Player1 advances toward the
 * last cell and Player2 toward cell 0, so each castle check compares the index with the far end
 * for that owner.
 */
using LanguageExt;
using static LanguageExt.Prelude;

/// <remarks>Any stat can't be negative.
/// Power comes at a cost of being able to sustain.</remarks>
public record FieldUnit(
	User owner,
	UnitName name,
	char indicator,
	int cost, int damage, int hp, int range);

public record ClericUnit(
	User owner,
	UnitName name,
	char indicator,
	int cost, int damage, int hp, int range,
	int healing, int healCooldown, int maxCooldown) : FieldUnit(owner, name, indicator, cost, damage, hp, range);

public static class UnitExt
{
	/// <summary>
	/// Player1 units are at the enemy castle on the last cell, Player2 units on cell 0.
	/// </summary>
	public static bool AtEnemyCastle(this FieldUnit unit, UnitIndex index) =>
		(unit.owner, index.markedIndex.data) switch
		{
			(User.Player1, var i) when i == FieldCount.Count - 1 => true,
			(User.Player2, 0) => true,
			_ => false
		};

	/// <summary>
	/// Compares the distance to the far end with range: a Player1 archer with range 3 at cell 6 has
	/// 9 - 6 = 3 and qualifies; a Player2 unit at cell i needs i &lt;= range.
	/// </summary>
	public static bool EnemyCastleInRange(this FieldUnit unit, UnitIndex index) =>
		(unit.owner, index.markedIndex.data) switch
		{
			(User.Player1, var i) when (FieldCount.Count - 1) - i <= unit.range => true,
			(User.Player2, var i) when i <= unit.range => true,
			_ => false
		};

	/// <summary>Don't use hp of the template, as they are set specifically.</summary>
	public static FieldUnit GetTemplate(this FieldUnit unit) =>
		unit.owner.GetUnitSet()[unit.name];

	/// <summary>
	/// Zero or negative hp yields None, which SetUnit writes as an empty cell, so a killed unit
	/// disappears. Clerics keep their healing and cooldown fields.
	/// </summary>
	public static Option<FieldUnit> SetHp(this FieldUnit unit, int hp) =>
		hp switch
		{ var enoughHp when
			enoughHp > 0 =>

			unit switch
			{
				ClericUnit cleric => Some<FieldUnit>(cleric with { hp = enoughHp }),

				_ => Some(unit with { hp = enoughHp })
			},

			_ => None
		};

	public static Option<FieldUnit> AddHp(this FieldUnit unit, int hp) =>
		unit.SetHp(unit.hp + hp);

	/// <summary>
	/// Refilling to maxCooldown satisfies the heal check in ActTurn again.
	/// </summary>
	public static ClericUnit RestoreCooldown(this ClericUnit clericUnit) =>
		clericUnit with { healCooldown = clericUnit.maxCooldown };
}
