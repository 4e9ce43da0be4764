/*
 * Wraps any value in a Marked<Data, Marker> returned as IMarked; the second overload lets C# infer
 * Marker from an argument.
 */
using LanguageExt.Common;
using System.Diagnostics.CodeAnalysis;

namespace LineWorldTotalWar;

public static class Marked
{
    public static IMarked<Data, Marker> mark<Data, Marker>(this Data data) =>
        new Marked<Data, Marker>(data);

    public static IMarked<Data, Marker> mark<Data, Marker>(this Data data, in Marker marker) =>
        new Marked<Data, Marker>(data);

}
