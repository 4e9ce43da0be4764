/*
 * Wraps the cell array, one optional unit per cell, tagged as field-sized.
 */
using LanguageExt;

public readonly record struct FieldUnits(IMarked<Arr<Option<FieldUnit>>, FieldCount> markedUnits);

public static class FieldUnitsExt
{
	public static FieldUnits ToFieldUnits(this Arr<Option<FieldUnit>> units) =>
		new(units.mark<Arr<Option<FieldUnit>>, FieldCount>());
}
