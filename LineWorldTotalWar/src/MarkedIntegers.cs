/*
 * UnitIndex carries an int tagged with FieldCount, and value reads that int back.
 */
using LanguageExt;
using static LanguageExt.Prelude;

public readonly record struct UnitIndex(IMarked<int, FieldCount> markedIndex)
{
    public int value => markedIndex.data;
}
