/*
 * Helpers for padding numbers to a fixed width, picking a random element of a sequence inside a
 * deferred Eff, and blocking the thread inside an Eff. Nothing runs until the returned Eff is run.
 * For an empty sequence, Next(0) returns 0 and ElementAtOrDefault yields default(T), which
 * Optional turns into None when T is a reference type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LanguageExt;
using static LanguageExt.Prelude;


internal static class ExtensionMethods
{
    public static int DigitCount(this int value) => 
        value.ToString().Length;

        
    /// <summary>
    /// The width counts the characters of ToString, so a minus sign counts as a digit. For example,
    /// 42 with 5 expected gives three spaces, and 12345 with 3 expected gives None.
    /// </summary>
    public static Option<string> MissingDigitsToSpace(this int value, int expectedDigitCount) =>
        (expectedDigitCount - DigitCount(value)) switch
        {
            < 0 => None,
            _ => Some(new string(' ', expectedDigitCount - DigitCount(value)))
        };

    public static Eff<Option<T>> GetRandom<T>(this IEnumerable<T> enumerable) => 
        Eff(() => 
            Random.Shared.Next(enumerable.Count()) switch {
                < 0 => None,
                int x => Prelude.Optional(enumerable.ElementAtOrDefault(x))
            }
        );

    public static Eff<Option<T>> GetRandom<T>(this IEnumerable<T> enumerable, Random rng) => 
        Eff(() => 
            rng.Next(enumerable.Count()) switch {
                < 0 => None,
                int x => Prelude.Optional(enumerable.ElementAtOrDefault(x))
            }
        );


    public static Eff<Unit> Sleep(int milliseconds) => 
        Eff(() =>
        {
            Thread.Sleep(milliseconds);
            return unit;
        });
}
