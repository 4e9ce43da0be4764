/*
 * Runtime whose IO effect always succeeds with the shared LiveIO.Default console instance.
 */
using static LanguageExt.Prelude;
using LanguageExt;


public struct LiveRuntime : HasIO<LiveRuntime> {

    public Eff<LiveRuntime, IO> IOEff => SuccessEff(LiveIO.Default);

}
