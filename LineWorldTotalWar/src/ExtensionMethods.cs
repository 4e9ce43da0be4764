/*
 * Helpers for counting decimal digits and building space padding to a target width, plus random
 * element choice and thread sleep wrapped as LanguageExt Eff values that do nothing until the
 * effect runs.
 */
using LanguageExt;
using static LanguageExt.Prelude;

internal static class ExtensionMethods {
    public static int DigitCount(this int value) => value.ToString().Length;
    public static Option<string> MissingDigitsToSpace(
        this int value,
        int expectedDigitCount) {
        // The digit count includes a minus sign, so 7 with width 3 leaves 2 missing digits and two
        // spaces, while 1234 with width 3 goes negative and yields None.
        var missingDigits = expectedDigitCount - DigitCount(value);
        return missingDigits >= 0 ?
            Enumerable.Repeat(' ', missingDigits)
                .ToArr()
                .ToFullString("") :
            Prelude.None;
    }

    public static Eff<Option<T>> GetRandom<T>(this IEnumerable<T> enumerable) => enumerable.GetRandom(new());
    /// <summary>
    /// Each run enumerates the sequence for Any, Count and ElementAt, picking an index in [0,
    /// Count).
    /// </summary>
    public static Eff<Option<T>> GetRandom<T>(
        this IEnumerable<T> enumerable,
        Random rng) => Prelude.Eff(() =>
        enumerable.Any() ?
            Prelude.Some(enumerable.ElementAt(rng.Next(0, enumerable.Count()))) :
            Prelude.None);

    public static Eff<Unit> Sleep(int milliseconds) =>
        Prelude.Eff(() => {
            Thread.Sleep(milliseconds);
            return unit;
        });
}
