/*
 * Tags data with a Marker type that stores nothing, so same-typed values stay apart as distinct
 * types.
 */
using System;
using LanguageExt;

public interface IMarked<Data, Marker>
{
    public Data data { get; init; }
}

public record Marked<Data, Marker>(Data data) : IMarked<Data, Marker>;
