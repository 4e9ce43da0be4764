/*
 * Wraps console writes and clearing in Eff values, so nothing is printed until the effect is run.
 */
using LanguageExt;
using static LanguageExt.Prelude;

public static class IO
{
	public static Eff<Unit> WriteToConsole(this string v) =>
		Eff(() => { Console.Write(v); return unit; });

	public static Eff<Unit> WriteLineToConsole(this string v) =>
		Eff(() => { Console.WriteLine(v); return unit; });

	public static Eff<Unit> ClearConsole() =>
		Eff(() => { Console.Clear(); return unit; });
}
