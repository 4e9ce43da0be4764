/*
 * Holds the fixed unit stat tables for each side and converts a unit to a cleric. Both sides get
 * the same stats. User units use uppercase indicators and AI units lowercase. UnitNameBinding
 * keeps one value per unit name and exposes it through an indexer and a Map.
 */
using System.Linq;
using LanguageExt;
using static LanguageExt.Prelude;

public static class Units
{
    readonly record struct UnitStats(int cost, int damage, int hp, int range);

    public record UnitNameBinding<T>(T warrior, T archer, T cleric)
    {
        /// <summary>
        /// Any name other than the three listed gives None.
        /// </summary>
        public Option<T> this[UnitName name] =>
        name switch
        {
            UnitName.Warrior  => Some(warrior),
            UnitName.Archer   => Some(archer),
            UnitName.Cleric   => Some(cleric),
            _                 => None
        };
        /// <summary>
        /// A new Map is built on each access.
        /// </summary>
        public Map<UnitName, T> map => Map((UnitName.Warrior,  warrior), (UnitName.Archer, archer), (UnitName.Cleric, cleric));
    }
    
    /// <summary>
    /// Each branch wraps the stat table in Some and selects from it, so the query result is Some
    /// and the default fallback is only taken if that Some is empty. The owner's own value is
    /// stored in every unit built.
    /// </summary>
    public static UnitNameBinding<Option<FieldUnit>> GetUnitSet(this User owner) =>
        owner.
        Match(
            User: _ => from uNSBUser in 
                        Some(new UnitNameBinding<UnitStats>(
                                warrior: new UnitStats(cost: 1, damage: 2,  hp: 10, range:2),
                                  archer: new UnitStats(cost: 2, damage: 3,  hp: 5,  range:1),
                                cleric: new UnitStats(cost: 3, damage: 2,  hp: 10, range:1)
                                ))
                        select new UnitNameBinding<Option<FieldUnit>>(
                                uNSBUser[UnitName.Warrior].Map(v => new FieldUnit(owner, UnitName.Warrior, 'W', v.cost, v.damage, v.hp, v.range)),
                                uNSBUser[UnitName.Archer].Map(v => new FieldUnit(owner, UnitName.Archer, 'A', v.cost, v.damage, v.hp, v.range)),
                                uNSBUser[UnitName.Cleric].Map(v => new FieldUnit(owner, UnitName.Cleric, 'C', v.cost, v.damage, v.hp, v.range))
                            ),
            AI:   _ => from uNSBAI   in 
                        Some(new UnitNameBinding<UnitStats>(
                                warrior: new UnitStats(cost: 1, damage: 2,  hp: 10, range:2),
                                cleric: new UnitStats(cost: 3, damage: 2,  hp: 10, range:1),
                                  archer: new UnitStats(cost: 2, damage: 3,  hp: 5,  range:1)
                                ))
                        select new UnitNameBinding<Option<FieldUnit>>(
                                uNSBAI[UnitName.Warrior].Map(v => new FieldUnit(owner, UnitName.Warrior, 'w', v.cost, v.damage, v.hp, v.range)),
                                uNSBAI[UnitName.Archer].Map(v => new FieldUnit(owner, UnitName.Archer, 'a', v.cost, v.damage, v.hp, v.range)),
                                uNSBAI[UnitName.Cleric].Map(v => new FieldUnit(owner, UnitName.Cleric, 'c', v.cost, v.damage, v.hp, v.range))
                            )
        ).Match(Some: unSBAI => unSBAI, None: () => default);

    /// <summary>
    /// Applies only to Cleric-named units. The result takes cost, damage, hp and range from the
    /// template rather than from the unit, so a damaged cleric comes back with template hp. Its
    /// healing is 3, its cooldown 0 and its maxCooldown 8.
    /// </summary>
    public static Option<ClericUnit> ToCleric(this FieldUnit unit) => 
    unit.owner.GetUnitSet().map[UnitName.Cleric].Match(
    Some: t => (unit.name switch { UnitName.Cleric => Some(new ClericUnit(unit.owner, UnitName.Cleric, t.indicator, t.cost, t.damage, t.hp, t.range, 3, 0, 8)), _ => None}), None: () => Option<ClericUnit>.None);
}
