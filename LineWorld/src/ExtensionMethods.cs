/*
 * Small helpers over ints and sequences, used by rendering and the AI.
 */
using LanguageExt;

internal static class ExtensionMethods
{
	/// <summary>
	/// Counts decimal digits and ignores the sign: 0 gives 1, 50 gives floor(1.69) + 1 = 2, and
	/// -100 gives 3.
	/// </summary>
	public static int DigitCount(this int value) =>
		(value == 0)
		? 1
		: (int)Math.Log10(Math.Abs(value)) + 1;

	public static string MissingDigitsToSpace(this int value, int expectedDigitCount) =>
		string.Concat(Enumerable.Repeat(" ", Math.Max(0, expectedDigitCount - value.DigitCount())));

	public static T GetRandom<T>(this IEnumerable<T> enumerable) =>
		enumerable.GetRandom(new Random());

	/// <summary>
	/// Counts the sequence, then walks to the chosen element; rng.Next(0) gives 0, so an empty
	/// sequence throws in ElementAt, and AITurn checks for zero first.
	/// </summary>
	public static T GetRandom<T>(this IEnumerable<T> enumerable, Random rng) =>
		enumerable.ElementAt(rng.Next(enumerable.Count()));

	public static IEnumerable<(T item, int index)> AddIndices<T>(this IEnumerable<T> collection) =>
		collection.Select((x, i) => (x, i));

	public static IEnumerable<TReturn> SelectOrderedDescending<TElement, TKey, TReturn>(
		this IEnumerable<TElement> collection, Func<TElement, TKey> selector, Func<TElement, TReturn> method) =>
			collection.OrderByDescending(selector).Select(method);
}
