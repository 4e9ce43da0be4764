using LanguageExt;

public static class IO<RT> where RT : struct, HasIO<RT> {

    /// <summary>
    /// default(RT) works because runtimes are structs whose IOEff carries no state.
    /// </summary>
    public static Eff<RT, LanguageExt.Unit> WriteToConsole(string v)
        => default(RT).IOEff.Map(rt => rt.WriteToConsole(v));

    public static Eff<RT, LanguageExt.Unit> WriteLineToConsole(string v)
        => default(RT).IOEff.Map(rt => rt.WriteLineToConsole(v));

    public static Eff<RT, LanguageExt.Unit> ClearConsole()
        => default(RT).IOEff.Map(rt => rt.ClearConsole());

    public static Eff<RT, LanguageExt.Unit> ClearCharacter()
        => default(RT).IOEff.Map(rt => rt.ClearCharacter());

    public static Eff<RT, ConsoleKey> ReadKey()
        => default(RT).IOEff.Map(rt => rt.ReadKey());
}
