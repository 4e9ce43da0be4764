/*
 * Implements the console operations on System.Console, returning unit so the effect wrappers can
 * map over them.
 */
using static LanguageExt.Prelude;

public struct LiveIO : IO {
    public static readonly IO Default = new LiveIO();

#pragma warning disable RS0030
    public LanguageExt.Unit WriteToConsole(string v) {
        Console.Write(v);
        return unit;
    }
    public LanguageExt.Unit WriteLineToConsole(string v) {
        Console.WriteLine(v);
        return unit;
    }
    public LanguageExt.Unit ClearConsole() {
        Console.Clear();
        return unit;
    }
    public LanguageExt.Unit ClearCharacter() {
        // Backspace, space, backspace blanks the previous character and leaves the cursor on it.
        Console.Write("\b \b");
        return unit;
    }
    /// <summary>
    /// Console.ReadKey without intercept also echoes the key.
    /// </summary>
    public ConsoleKey ReadKey() => Console.ReadKey().Key;
#pragma warning restore RS0030
}
