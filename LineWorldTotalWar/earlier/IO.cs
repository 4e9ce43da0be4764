/*
 * Console access sits behind the IO interface. LiveIO performs each call and returns unit, and
 * LiveRuntime hands out LiveIO as an effect. IO<RT> wraps every operation as an Eff<RT, ...> built
 * from default(RT).IOEff, which works because RT must be a struct, so console work happens only
 * when the Eff is run.
 */
using System;
using LanguageExt;
using static LanguageExt.Prelude;

public struct LiveIO : IO
{

    public static readonly IO Default = new LiveIO();

    public Unit WriteToConsole(string v) 
    {
        Console.Write(v);
        return unit;
        
    }

    public Unit WriteLineToConsole(string v) 
    {
        Console.WriteLine(v);
        return unit;
        
    }

    public Unit ClearConsole() 
    {
        Console.Clear(); 
        return unit;
    }
    public Unit ClearCharacter() 
    {
        // Backs up one column, overwrites the character with a space, then backs up again so the
        // cursor ends where the erased character was.
        Console.Write("\b \b");
        return unit;
    }

    /// <summary>
    /// intercept: true keeps the pressed key from being echoed to the console.
    /// </summary>
    public ConsoleKey ReadKey() => Console.ReadKey(intercept: true).Key;
     
}

public struct LiveRuntime : HasIO<LiveRuntime>
{
    /// <summary>
    /// Every call succeeds with the single shared LiveIO.Default instance.
    /// </summary>
    public Eff<LiveRuntime, IO> IOEff => EffMaybe<LiveRuntime, IO>(_ => FinSucc(LiveIO.Default));
}



public static class IO<RT>
where RT : struct, HasIO<RT>
{   
    public static Eff<RT, Unit> WriteToConsole(string v) => 
    default(RT).IOEff.Map(eff => 
        eff.WriteToConsole(v)
    );
    public static Eff<RT, Unit> WriteLineToConsole(string v) => 
    default(RT).IOEff.Map(eff => 
        eff.WriteLineToConsole(v)
    );
    public static Eff<RT, Unit> ClearConsole() => 
    default(RT).IOEff.Map(eff => 
        eff.ClearConsole()
    );

    public static Eff<RT, Unit> ClearCharacter() => 
    default(RT).IOEff.Map(eff => 
        eff.ClearCharacter()
    );
    public static Eff<RT, ConsoleKey> ReadKey() =>
    default(RT).IOEff.Map(eff =>
        eff.ReadKey()
    );
}
