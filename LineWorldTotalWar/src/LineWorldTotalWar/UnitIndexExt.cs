/*
 * Turns integers and players into UnitIndex values, each wrapping an int marked with FieldCount
 * and kept within the field's range.
 */
using LanguageExt;
using LanguageExt.Common;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace LineWorldTotalWar;

public static class UnitIndexExt {
    /// <summary>
    /// Valid indices run from 0 to FieldCount.Count - 1; if Count were 10, 9 gives Some while 10 or
    /// -1 give None.
    /// </summary>
    public static Option<UnitIndex> ToUnitIndex(this int index) =>
        index switch{
            < 0 => Option<UnitIndex>.None,
            >= FieldCount.Count => Option<UnitIndex>.None,
            var i => (new UnitIndex(i.mark<int, FieldCount>()))
        };

    /// <summary>
    /// Player1's castle is at the first field and Player2's at the last; any other User value
    /// throws.
    /// </summary>
    public static UnitIndex CastleUnitIndex(this User player) => player switch{
        User.Player1 => new UnitIndex(0.mark<int, FieldCount>()),
        User.Player2 => new UnitIndex((FieldCount.Count - 1).mark<int, FieldCount>()),
        _ => throw new ArgumentOutOfRangeException(nameof(player), player, null),
    };
}
