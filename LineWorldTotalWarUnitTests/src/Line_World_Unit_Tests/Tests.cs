/*
 * NUnit tests run UserExt.PollInput and PollValidInput against a scripted key queue in place of a
 * real console. TestRuntime gives each effect a TestIO built on its environment's queue, so every
 * ReadKey dequeues the next scripted key and all output calls do nothing. Each test builds a fresh
 * runtime, runs the effect and unwraps the Either: Left carries a key, Right carries ExitConsole.
 */
using LanguageExt;
using NUnit.Framework;

public struct TestIO : IO
{
    /// <summary>
    /// Queue is a reference type, so copies of this struct share one queue and each read consumes a
    /// key for all of them.
    /// </summary>
    readonly Queue<ConsoleKey> keyQueue;

    public TestIO(Queue<ConsoleKey> keyQueue) =>
        this.keyQueue = keyQueue;

    public Unit WriteToConsole(string v) =>
        default;

    public Unit WriteLineToConsole(string v) =>
        default;

    public Unit ClearConsole() =>
        default;

    public Unit ClearCharacter() =>
        default;

    public ConsoleKey ReadKey()
    {
        // Throwing on an empty queue makes an unexpected extra read fail the run instead of
        // waiting for input.
        if (!keyQueue.Any()) throw new Exception("Tried to read more input than expected.");

        return keyQueue.Dequeue();
    }
}

public struct TestRuntime : HasIO<TestRuntime>
{
    readonly TestRunnerEnv Env;

    public TestRuntime(TestRunnerEnv env) =>
        Env = env;

    /// <summary>
    /// A new TestIO is made on each evaluation, but every one reads from the same queue held by
    /// Env.
    /// </summary>
    public Eff<TestRuntime, IO> IOEff =>
        Prelude.Eff<TestRuntime, IO>((rt) => new TestIO(rt.Env.keyQueue));
}

namespace Line_World_Unit_Tests
{
    public class Tests
    {
        /// <summary>
        /// Keys are read in array order, first element first.
        /// </summary>
        public TestRuntime CreateRuntime(ConsoleKey[] keyQueue) =>
            new TestRuntime(new TestRunnerEnv(new Queue<ConsoleKey>(keyQueue)));

        [Test]
        public void PollInputKey()
        {
            var runtimeEnv = CreateRuntime(new ConsoleKey[] { ConsoleKey.Z });

            var result =
                UserExt.PollInput<TestRuntime>().Run(runtimeEnv).Match(
                    (keyOrExit) => keyOrExit.IfRight(() => { throw new Exception("Result was ExitConsole"); }),
                    error => { throw (Exception)error; });

            Assert.That(result, Is.EqualTo(ConsoleKey.Z));
        }

        [Test]
        public void PollInputExit()
        {

            var runtimeEnv = CreateRuntime(new ConsoleKey[] { ConsoleKey.Escape });

            // Wrapped in a Func so Throws.Nothing can run it; IfLeft throws on a key, so passing
            // means Escape produced ExitConsole.
            Func<UserExt.ExitConsole> pollExit = () =>
                UserExt.PollInput<TestRuntime>().Run(runtimeEnv).Match(
                     (result) => result.IfLeft(() => { throw new Exception($"Result was {result}"); }),
                     error => { throw (Exception)error; });

            Assert.That(pollExit, Throws.Nothing);
        }

        [Test]
        public void PollValidInputValidKey()
        {
            var runtimeEnv = CreateRuntime(new ConsoleKey[] { ConsoleKey.Z });

            var result =
                UserExt.PollValidInput<TestRuntime>(new[] { ConsoleKey.Z }).Run(runtimeEnv).Match(
                        (keyOrExit) => keyOrExit.IfRight(() => { throw new Exception("Result was ExitConsole"); }),
                        error => { throw (Exception)error; });

            Assert.That(result, Is.EqualTo(ConsoleKey.Z));
        }

        [Test]
        public void PollValidInputInvalidKey()
        {
            var runtimeEnv = CreateRuntime(new ConsoleKey[] { ConsoleKey.A });

            var result =
                UserExt.PollValidInput<TestRuntime>(new[] { ConsoleKey.Z }).Run(runtimeEnv);

            // Only A is queued while Z is the sole valid key, so this run is expected to fail
            // rather than return a value.
            Assert.That(result.IsFail, Is.True);
        }

        [Test]
        public void PollValidInputInvalidThenValidKey()
        {
            // This passes only if the rejected A is skipped and the following Z is read and
            // returned.
            var runtimeEnv = CreateRuntime(new ConsoleKey[] { ConsoleKey.A, ConsoleKey.Z });

            var result =
                UserExt.PollValidInput<TestRuntime>(new[] { ConsoleKey.Z }).Run(runtimeEnv).Match(
                        (keyOrExit) => keyOrExit.IfRight(() => { throw new Exception("Result was ExitConsole"); }),
                        error => { throw (Exception)error; });

            Assert.That(result, Is.EqualTo(ConsoleKey.Z));
        }
    }
}
