/// <summary>
/// Applies a function to a marked value's data and wraps the result in a new Marked with the same
/// marker type.
/// </summary>
public static class MarkedExts {
    public static IMarked<Data2, Marker> transformUNSAFE<Data, Data2, Marker>(this IMarked<Data, Marker> m,
        Func<Data, Data2> transformer) => new Marked<Data2, Marker>(transformer(m.data));
}
