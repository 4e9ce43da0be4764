/*
 * Queries on a unit's position and range, plus copies of a unit with new stats, hp or cooldown.
 * Each change returns a new record.
 */
using LanguageExt;
using static LanguageExt.Prelude;
using static TurnAction;
    
public static class UnitExt
{
    /// <summary>
    /// A Player unit is at the enemy castle at slot 0, and an AI unit at slot 3.
    /// </summary>
    public static bool AtEnemyCastle(this FieldUnit unit, UnitIndex index) => unit.owner == User.Player && index.value == 0 || unit.owner == User.AI && index.value == 3;
    /// <summary>
    /// The AI case requires slot 3 and a range of at least 5 - 3 = 2.
    /// </summary>
    public static bool EnemyCastleInRange(this FieldUnit unit, UnitIndex index) => unit.owner == User.Player && index.value == 0 && unit.range >= index.value || unit.owner == User.AI && index.value == 3 && unit.range >= (5 - index.value);

    /// <summary>
    /// Takes a random template with the same range from the owner's set and copies its stats,
    /// keeping the owner. With the stats in Units, range 1 matches an archer or cleric and range 2
    /// only a warrior. No match or a failed run gives None.
    /// </summary>
    public static Option<FieldUnit> GetTemplate(this FieldUnit unit) => 
        unit.owner.GetUnitSet().map.Values.
        Somes().
        Filter(template => template.range == unit.range).
        GetRandom().
        Run().
        Match(Succ: template => template, Fail: _ => Option<FieldUnit>.None).
        Map(template => unit with { name = template.name, indicator = template.indicator, cost = template.cost, damage = template.damage, hp = template.hp, range = template.range });
    
    /// <summary>
    /// Both hp helpers always return Some. AddHp accepts negative amounts.
    /// </summary>
    public static Option<FieldUnit> SetHp(this FieldUnit unit, int hp) => Some(unit with { hp = hp });
    public static Option<FieldUnit> AddHp(this FieldUnit unit, int hp) => Some(unit with { hp = unit.hp + hp });
    
    /// <summary>
    /// Sets healCooldown to 0.
    /// </summary>
    public static ClericUnit RestoreCooldown(this ClericUnit clericUnit) => clericUnit with { healCooldown = 0 };
}
