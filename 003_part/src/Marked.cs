using System;
using LanguageExt;

public interface IMarked<Data, Marker>
{
    public Data data { get; init; }
}

public static class MarkedExts {
    /// <summary>
    /// The marker type is copied unchecked onto the transformed data, so the caller must keep the
    /// invariant it stands for, such as the array length.
    /// </summary>
    public static IMarked<Data2, Marker> transformUNSAFE<Data, Data2, Marker>(
    this IMarked<Data, Marker> m,
    Func<Data, Data2> transformer
    ) => new Marked<Data2, Marker> (transformer(m.data));
}


public record Marked<Data, Marker>(Data data) : IMarked<Data, Marker>;

public static class Marked {
    public static IMarked<Data, Marker> mark<Data, Marker>(this Data data) => new Marked<Data, Marker>(data);
    public static IMarked<Data, Marker> mark<Data, Marker>(this Data data, in Marker marker) => new Marked<Data, Marker>(data);
}
