/*
 * Tests run input-polling effects against a scripted console. TestRuntime supplies a TestIO whose
 * ReadKey takes keys from a queue and whose output calls do nothing. Each test fills a queue,
 * builds the runtime around it, runs the effect and compares the returned command. The test keeps
 * a reference to the same queue object, so it can then check how many keys were consumed.
 */
using Engine;
using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Type = Engine.UI.Type;
using Status = Engine.UI.Status;
using Engine.Types;
using System.IO;
using Microsoft.VisualStudio.TestPlatform.ObjectModel;
using LanguageExt;
using static LanguageExt.Prelude;

public struct TestIO : Engine.IO 
{
    /// <summary>
    /// This queue is shared with the test by reference. Queue.Dequeue throws on an empty queue, so
    /// a test must script every key the effect reads.
    /// </summary>
    readonly Queue<ConsoleKey> keyQueue;
    public TestIO(Queue<ConsoleKey> keyQueue) => this.keyQueue = keyQueue;
    /// <summary>
    /// Output is discarded, so tests can only observe the returned commands and the state of the
    /// queue.
    /// </summary>
    public Unit WriteToConsole(string v) => Unit.Default;
    public Unit WriteLineToConsole(string v) => Unit.Default;
    public Unit ClearConsole() => Unit.Default;
    public Unit ClearCharacter() => Unit.Default;
    public ConsoleKey ReadKey() => keyQueue.Dequeue();
}

public record TestRunnerEnv(
    Queue<ConsoleKey> keyQueue);

public struct TestRuntime : HasIO<TestRuntime>
{
    readonly TestRunnerEnv Env;
    public TestRuntime(TestRunnerEnv env) => 
        Env = env;

    /// <summary>
    /// Each access wraps a new TestIO around the same queue, so a key consumed through one instance
    /// is gone for the next.
    /// </summary>
    public Eff<TestRuntime, Engine.IO> IOEff => 
        SuccessEff<TestRuntime, Engine.IO>(new TestIO(Env.keyQueue));
}

namespace Line_World_Unit_Tests
{
    public class Tests
    {

        /// <summary>
        /// The array is copied into a new queue that the caller never sees, so key consumption
        /// cannot be checked afterwards.
        /// </summary>
        public TestRuntime CreateRuntime(ConsoleKey[] keyQueue) =>
            new TestRuntime(new TestRunnerEnv(new Queue<ConsoleKey>(keyQueue)));

        [Test]
        public void PollInputKey()
        {
            var keys = new Queue<ConsoleKey>(new ConsoleKey[] { ConsoleKey.UpArrow });
            var rt = new TestRuntime(new TestRunnerEnv(keys));

            var result = Movement.PollPlayerInput();

            var expected = MovementCommand.Create(MovementDirection.North);

            // ThrowIfFail turns a failed effect into an exception, which fails the test.
            var run = result.Run(rt).ThrowIfFail();


            Assert.AreEqual(expected, run);
            // An empty queue shows that exactly the one scripted key was read.
            Assert.IsFalse(keys.Any());

        }

        [Test]
        public void PollInputExit()
        {
            var keys = new Queue<ConsoleKey>(new ConsoleKey[] { ConsoleKey.Escape });
            var rt = new TestRuntime(new TestRunnerEnv(keys));

            var result = UI.PollValidInput();

            var expected = Command.Base(Type.Exit, Status.Success);

            var run = result.Run(rt).ThrowIfFail();


            Assert.AreEqual(expected, run);
            Assert.IsFalse(keys.Any());
        }

        [Test]
        public void PollValidInputValidKey()
        {
            var keys = new Queue<ConsoleKey>(new ConsoleKey[] { ConsoleKey.DownArrow });
            var rt = new TestRuntime(new TestRunnerEnv(keys));

            var result = UI.PollValidInput();

            var expected = MovementCommand.Create(MovementDirection.South);

            var run = result.Run(rt).ThrowIfFail();


            Assert.AreEqual(expected, run);
            Assert.IsFalse(keys.Any());
        }

        [Test]
        public void PollValidInputInvalidKey()
        {
            var keys = new Queue<ConsoleKey>(new ConsoleKey[] { ConsoleKey.Q, ConsoleKey.DownArrow });
            var rt = new TestRuntime(new TestRunnerEnv(keys));

            var result = UI.PollValidInput();

            // The result is ignored here, so only the state of the queue is checked.
            result.Run(rt);

            // This holds only if DownArrow was not consumed after Q.
            Assert.IsTrue(keys.Any());
        }

        [Test]
        public void PollValidInputInvalidThenValidKey()
        {
            Assert.Fail("Not imeplemented yet");
            var keys = new Queue<ConsoleKey>(new ConsoleKey[] { ConsoleKey.Q, ConsoleKey.DownArrow });
            var rt = new TestRuntime(new TestRunnerEnv(keys));

            var result = UI.PollValidInput();

            Assert.IsTrue(keys.Any());
        }
    }
}
