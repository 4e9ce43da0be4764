using LanguageExt;
using static LanguageExt.Prelude;
using static Marked;

public readonly record struct UnitIndex(IMarked<int, FieldCount> markedIndex)
{
    public int value => markedIndex.data;
}

public static class UnitIndexExt
{
    /// <summary>
    /// Only 0 to 9 are valid; anything else gives None, which callers turn into an exception.
    /// </summary>
    public static Option<UnitIndex> ToUnitIndex(this int index) =>
        index switch { >= 0 and < 10 => Some(new UnitIndex(index.mark(FieldCount.TEN_UNITS))), _ => None };
        
    /// <summary>
    /// A castle slot: 5 for the player, 4 for the AI.
    /// </summary>
    public static UnitIndex CastleUnitIndex(this User player) => 
    player.DefaultCase(new UnitIndex((5).mark(FieldCount.TEN_UNITS)), new UnitIndex((4).mark(FieldCount.TEN_UNITS)));

}
