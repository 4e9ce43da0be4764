/*
 * Wraps the lane's per-slot optional units with a FieldCount mark, and holds each player's gold
 * and hp.
 */
using System;
using System.Linq;
using LanguageExt;
using static LanguageExt.Prelude;

public readonly record struct FieldUnits(IMarked<Arr<Option<FieldUnit>>, FieldCount> markedUnits)
{
    public Arr<Option<FieldUnit>> value => markedUnits.data;
}

public readonly record struct Player(int gold, int hp);
