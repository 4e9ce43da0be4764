using LanguageExt;
using static LanguageExt.Prelude;

using System;
using System.IO;
using System.Linq;


internal static class Display
{
    public static Eff<RT, Unit> Redraw<RT>(this FieldState fieldState) where RT : struct, HasIO<RT> =>
        from _1 in IO<RT>.ClearConsole()
        from _2 in IO<RT>.WriteToConsole(fieldState.Render())
        select unit;
    
    public static Eff<RT, Unit> RedrawAll<RT>(this FieldState fieldState, Option<Winner> winner) where RT : struct, HasIO<RT> =>
        fieldState.Redraw<RT>().
        Bind(_ => IO<RT>.ReadKey()).
        Bind(_ => winner.IsSome ? winner.RenderToConsole<RT>() : SuccessEff<RT, Unit>(unit));

    public static String Render(this FieldState field)
    {
        using (var sw = new StringWriter())
        {
            sw.WriteLine("====  The Field  ====");
            sw.WriteLine($"Enemy Gold: {field.players.Item2.gold.ToString().PadLeft(3)}  |   Gold: {field.players.Item1.gold.ToString().PadLeft(3)}");
            sw.WriteLine($"Enemy  HP : {field.players.Item2.hp.ToString().PadLeft(3)}  |   HP : {field.players.Item1.hp.ToString().PadLeft(3)}");

            sw.WriteLine("  #  | 00 01 02 03 04 05  |  #  # . 14 13 12 11 10 . ");

            var line = field.units.value.Reverse().Select((f, i)=>(f, i)).
            Chunk(6).Select(chunk => 
                        chunk.Select(
                            p => $"|{(p.f.Match(Some: u => u.indicator.ToString(), None: () => "."))}{FieldCount.Count - 1 - p.i}" + (
                                p.f.Match(Some: u => u.owner == User.Player2 ? ">" : "<", None: () => ">")
                            ))
                            .Aggregate("", (acc, str) => acc + str)).Select((l, i) => (l, i)).
            Select(pair => 
                    (pair.i == 0 ? field.players.Item2.hp.ToString().PadLeft(2, '0') : "  ") +
                
                    " [=" +
                
                    (5 - pair.i >= 0 ? field.units.value[5 - pair.i].Match(Some: u => u.indicator.ToString(), None: () => "=") : "=") +
                
                    "="+
                
                    (5 - pair.i >= 0 ? field.units.value[5 - pair.i].Match(Some: u => ">", None: () => "=") : "=") +
                
                    pair.l +
                
                    (5 - pair.i >= 0 ? field.units.value[5 - pair.i].Match(Some: u => "<", None: () => "=") : "=") +
                
                    (pair.i == 0 ? field.players.Item1.hp.ToString().PadLeft(2, '0') : "  ")
            
            ).Select(x=> x + "\n").Aggregate("", (acc, s) => acc + s);

            sw.Write(line);
                        
            sw.WriteLine("  #  | 00 01 02 03 04 05  |  #  # . 14 13 12 11 10 . ");
            sw.WriteLine("=========================");

            return sw.ToString();
        }
    }
    
    public static String Render(this Option<Winner> winner)
    {
        using (var sw = new StringWriter())
        {
            sw.WriteLine("======  Result  =======");
            sw.WriteLine(
                winner.Match(
                    None: () => "It's a draw.",
                    Some: (w) => $"{w.user} has won!"
                )
            );
            sw.WriteLine("=========================");
            return sw.ToString();
        }
    }
    
    public static Eff<RT, Unit> RenderToConsole<RT>(this Option<Winner> winner)
        where RT : struct, HasIO<RT> => 
        IO<RT>.WriteLineToConsole(winner.Render());
    
    
    public static String Render(this FailedAction failedAction)
    {
        var errS = failedAction.error switch {
            TurnActionError.TriedToSwapAtTheEnemyCastle => "Tried to swap at the enemy castle",
            TurnActionError.TriedToHealAsANonClericUnit => "Tried to heal as a non-cleric unit"
        };
        return
        $"--- Action failed ---\n" + 
        $"Action   : {failedAction.unitAction.ToString()}\n" +
        $"At Index : {failedAction.unitIndex.value}\n" +
        $"With Unit: {failedAction.fieldState.GetUnit(failedAction.unitIndex).Map(u => u.name.ToString()).IfNone("No Unit")}\n" +
        $"Error    : {errS}";
    }
}
