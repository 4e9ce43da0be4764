/*
 * Wraps a cell index; values are not range-checked, and ActTurn passes -1.
 */
using LanguageExt;

public readonly record struct UnitIndex(IMarked<int, FieldCount> markedIndex);

public static class UnitIndexExt
{
	public static UnitIndex ToUnitIndex(this int index) =>
		new(index.mark<int, FieldCount>());
}
