/*
 * Defines the console operations the game needs and reaches them through a runtime type. HasIO
 * gives a runtime struct its IO inside an Eff, and IO<RT> maps each console call over that Eff, so
 * nothing touches the console until the effect runs.
 */
using LanguageExt;

/// <summary>
/// The console as the effects use it. LiveIO is the real one.
/// </summary>
public interface IO {
    LanguageExt.Unit WriteToConsole(string v);
    LanguageExt.Unit WriteLineToConsole(string v);
    LanguageExt.Unit ClearConsole();
    LanguageExt.Unit ClearCharacter();
    ConsoleKey ReadKey();
}

public interface HasIO<RT> where RT : struct, HasIO<RT> {
    Eff<RT, IO> IOEff { get; }
}

public static class IO<RT> where RT : struct, HasIO<RT> {

    /// <summary>
    /// RT is a struct, so default(RT) is used; its IOEff is read from a zero-initialised instance.
    /// </summary>
    public static Eff<RT, LanguageExt.Unit> WriteToConsole(string v)
        => default(RT).IOEff.Map(io => io.WriteToConsole(v));

    public static Eff<RT, LanguageExt.Unit> WriteLineToConsole(string v)
        => default(RT).IOEff.Map(io => io.WriteLineToConsole(v));

    public static Eff<RT, LanguageExt.Unit> ClearConsole()
        => default(RT).IOEff.Map(io => io.ClearConsole());

    public static Eff<RT, LanguageExt.Unit> ClearCharacter()
        => default(RT).IOEff.Map(io => io.ClearCharacter());

    public static Eff<RT, ConsoleKey> ReadKey()
        => default(RT).IOEff.Map(io => io.ReadKey());
}
