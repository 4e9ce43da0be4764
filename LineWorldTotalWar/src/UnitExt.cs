/*
 * Extension helpers that answer castle-position questions by owner and change unit health. Player1
 * moves toward the last index and Player2 toward index 0. AddHp looks up the unit's template
 * through the owner's unit set to cap healing at the template's hp, and it returns None through
 * SetHp when hp drops to zero.
 */
using System;
using LanguageExt;
using static LanguageExt.Prelude;

public static class UnitExt {
    /// <summary>
    /// Any owner other than the two players throws.
    /// </summary>
    public static bool AtEnemyCastle(this FieldUnit unit, UnitIndex index) => unit.owner switch {
        User.Player1 => index.value == FieldCount.Count - 1,
        User.Player2 => index.value == 0,
        _ => throw new Exception("impossible!")
    };

    /// <summary>
    /// If Count were 10 and range 4, Player1 reaches the castle from index 6 upward and Player2
    /// from index 0 to 3.
    /// </summary>
    public static bool EnemyCastleInRange(this FieldUnit unit, UnitIndex index) => unit.owner switch {
        User.Player1 => index.value >= FieldCount.Count - unit.range,
        User.Player2 => index.value < unit.range,
        _ => throw new Exception("impossible!")
    };

    public static Option<FieldUnit> GetTemplate(this FieldUnit unit)
        => Units.GetUnitSet(unit.owner)[unit.name].Bind(v => v);

    /// <summary>
    /// Hp at or below zero yields None instead of a unit.
    /// </summary>
    public static Option<FieldUnit> SetHp(this FieldUnit unit, int hp) => hp <= 0 ? None : unit with { hp = hp };

    /// <summary>
    /// For example, hp 7 plus 5 with template hp 9 gives 9; a missing template gives None.
    /// </summary>
    public static Option<FieldUnit> AddHp(this FieldUnit unit, int hp) => unit.GetTemplate()
        .Bind(template => unit.SetHp(Math.Min(unit.hp + hp, template.hp)));

    /// <summary>
    /// Each call lowers the cooldown by one, stopping at zero.
    /// </summary>
    public static ClericUnit RestoreCooldown(this ClericUnit clericUnit) => clericUnit with { healCooldown = Math.Max(clericUnit.healCooldown - 1, 0) };
}
