using LanguageExt;

public static class FieldUnitsExt {
    public static FieldUnits ToFieldUnits(
        this Arr<Option<FieldUnit>> actions) {
        var arr = actions;
        // The default FieldCount marks the array with the field length of 30 cells.
        var markable = new FieldCount();
        return new(
            arr.mark(markable));
    }

    public static Arr<(Option<FieldUnit> unit, UnitIndex index)> WithIndices(
        this FieldUnits units) =>
       units.value
        .Select((unit, index) =>
            (unit, index.ToUnitIndex()
                .IfNone(() => throw new Exception("impossible!"))
            )
        ).ToArr();
}

public static class PlayerExt {
    public static Player AddGold(this Player player, int gold) =>
        player with { gold = player.gold + gold };
    public static Player AddHealth(this Player player, int hp) =>
        player with { hp = player.hp + hp };
}
