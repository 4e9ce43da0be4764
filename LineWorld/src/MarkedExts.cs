using LanguageExt;

/// <summary>
/// Re-marks the result with the same marker, and nothing checks that it still fits, for example
/// that the array length stays FieldCount.Count.
/// </summary>
public static class MarkedExts
{
	/// <summary>Transforms the marked data into a different marked data without
	/// being sure that it's valid state of the data corresponding to the marker.</summary>
	public static IMarked<Data2, Marker> transformUNSAFE<Data, Data2, Marker>
		(this IMarked<Data, Marker> m, Func<Data, Data2> transformer) =>
			transformer(m.data).mark<Data2, Marker>();
}
