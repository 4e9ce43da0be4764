/*
 * Wraps per-cell unit arrays as FieldUnits, lists them with their cell indices, and returns player
 * copies whose gold or hp is changed by adding the given amount.
 */
using LanguageExt;

public static class FieldUnitsExt {
    public static FieldUnits ToFieldUnits(
        this Arr<Option<FieldUnit>> units) {
        // The default FieldCount marks the array with the field length of 30 cells.
        return new(
            units.mark(new FieldCount()));
    }

    /// <summary>
    /// If ToUnitIndex returns None for any position, this throws instead of skipping that cell.
    /// </summary>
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
    /// <summary>
    /// A negative amount subtracts, and the result is not clamped.
    /// </summary>
    public static Player AddGold(this Player player, int gold) =>
        player with { gold = player.gold + gold };
    public static Player AddHealth(this Player player, int hp) =>
        player with { hp = player.hp + hp };
}
