using System;
using System.Linq;
using LanguageExt;
using static LanguageExt.Prelude;

public readonly record struct FieldUnits(IMarked<Arr<Option<FieldUnit>>, FieldCount> markedUnits)
{
    public Arr<Option<FieldUnit>> value => markedUnits.data;
}

public static class FieldUnitsExt 
{
    public static FieldUnits ToFieldUnits(this Arr<Option<FieldUnit>> actions) => 
        new FieldUnits(Marked.mark<Arr<Option<FieldUnit>>, FieldCount>(actions));
    
    /// <summary>
    /// Indices come from the array itself, so ToUnitIndex only fails, and throws, if the array
    /// holds more than ten slots.
    /// </summary>
    public static Arr<(Option<FieldUnit> value, UnitIndex index)> WithIndices(this FieldUnits units) => 
    units.value.Select((u, i) => (unit: u, index: i.ToUnitIndex().IfNoneUnsafe(() => throw new ArgumentOutOfRangeException("WithIndices out of range, indexing array in bounds!?" )))).ToArr();
}

public readonly record struct Player(int gold, int hp);

public static class PlayerExt
{
    public static Player AddGold(this Player player, int gold) => player with { gold = player.gold + gold };
    public static Player AddHealth(this Player player, int hp) => player with { hp = player.hp + hp };
}
