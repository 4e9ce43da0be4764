/*
 * Base stats for each unit kind are defined here and copied into player-owned units.
 * UnitNameBinding pairs each of the three UnitNames with a value, and its indexer looks names up
 * through a Map. AllUnitStats supplies the numbers that UnitFromStats and CreateClericUnit turn
 * into a FieldUnit or a ClericUnit. GetUnitSet chooses each player's set by owner.
 */
using System;
using LanguageExt;
using static LanguageExt.Prelude;

public static partial class Units {

    /// <summary>
    /// Field order is cost, damage, hp, range, matching the constructor arguments below.
    /// </summary>
    private readonly record struct UnitStats(int cost, int damage, int hp, int range);

    public record UnitNameBinding<T>(T warrior, T archer, T cleric) {
        /// <summary>
        /// Returns None for a name that is not one of the three keys.
        /// </summary>
        public Option<T> this[UnitName name] => map.Find(name);
        /// <summary>
        /// A new Map is built on every access.
        /// </summary>
        public Map<UnitName, T> map => Map((UnitName.Warrior, warrior), (UnitName.Archer, archer), (UnitName.Cleric, cleric));
    }

    private record AllUnitStats : UnitNameBinding<UnitStats> {
        /// <summary>
        /// Warrior: cost 15, damage 4, hp 9, range 1. Archer: 20, 2, 5, 4. Cleric: 30, 1, 3, 6.
        /// </summary>
        public AllUnitStats() : base(new(15, 4, 9, 1), new(20, 2, 5, 4), new(30, 1, 3, 6)) { }
    }

    public partial record Player1Units : UnitNameBinding<Option<FieldUnit>> { }

    public partial record Player2Units : UnitNameBinding<Option<FieldUnit>> { }

    /// <summary>
    /// Any other User value throws.
    /// </summary>
    public static UnitNameBinding<Option<FieldUnit>> GetUnitSet(this User owner) => owner switch {
        User.Player1 => new Player1Units(),
        User.Player2 => new Player2Units(),
        _ => throw new ArgumentOutOfRangeException(nameof(owner), owner, null)
    };

    private static Option<FieldUnit> UnitFromStats(User owner, UnitName name, char indicator)
        => new AllUnitStats()[name].Map(stats => new FieldUnit(owner, name, indicator, stats.cost, stats.damage, stats.hp, stats.range));

    /// <summary>
    /// The cleric heals 3 and starts with cooldown 0 out of a maximum of 3.
    /// </summary>
    private static Option<ClericUnit> CreateClericUnit(User owner, char indicator) => new AllUnitStats()[UnitName.Cleric]
        .Map(stats => new ClericUnit(owner, UnitName.Cleric, indicator, stats.cost, stats.damage, stats.hp, stats.range, healing: 3, healCooldown: 0, maxCooldown: 3));

    /// <summary>
    /// Some only when the runtime type is ClericUnit.
    /// </summary>
    public static Option<ClericUnit> ToCleric(this FieldUnit unit) => unit is ClericUnit cleric ? Some(cleric) : None;
}
