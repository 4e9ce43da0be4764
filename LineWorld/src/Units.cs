/*
 * Holds each player's unit templates keyed by name. Spawning inserts the template itself, so its
 * stats, hp included, are a new unit's starting values. The two sets share stats and differ in
 * owner and in the case of the indicator, uppercase for Player1 and lowercase for Player2.
 */
using LanguageExt;
using static LanguageExt.Prelude;

public static class Units
{
	public static Map<UnitName, FieldUnit> GetUnitSet(this User owner) =>
		owner switch
		{
			User.Player1 => Player1,
			User.Player2 => Player2
		};

	/// <summary>
	/// Clerics start at full cooldown, 5 of 5, here and in Player2, so a new cleric can heal in its
	/// first act phase.
	/// </summary>
	public static readonly Map<UnitName, FieldUnit> Player1 = toMap(new (UnitName key, FieldUnit value)[]
	{
		(UnitName.Warrior,
			new FieldUnit(User.Player1, UnitName.Warrior, 'W',
			cost: 70, damage: 30, hp: 100, range: 1)),
		(UnitName.Archer,
			new FieldUnit(User.Player1, UnitName.Archer, 'A',
			cost: 100, damage: 50, hp: 50, range: 3)),
		(UnitName.Cleric,
			new ClericUnit(User.Player1, UnitName.Cleric, 'C',
			cost: 40, damage: 0, hp: 20, range: 1, healing: 50, healCooldown: 5, maxCooldown: 5))
	});

	public static readonly Map<UnitName, FieldUnit> Player2 = toMap(new (UnitName key, FieldUnit value)[]
	{
		(UnitName.Warrior,
			new FieldUnit(User.Player2, UnitName.Warrior, 'w',
			cost: 70, damage: 30, hp: 100, range: 1)),
		(UnitName.Archer,
			new FieldUnit(User.Player2, UnitName.Archer, 'a',
			cost: 100, damage: 50, hp: 50, range: 3)),
		(UnitName.Cleric,
			new ClericUnit(User.Player2, UnitName.Cleric, 'c',
			cost: 40, damage: 0, hp: 20, range: 1, healing: 50, healCooldown: 0, maxCooldown: 5)
			// Start game with max cooldown for the cleric
			with { healCooldown = 5 })
	});

	private readonly record struct UnitStats(int cost, int damage, int hp, int range);
}
