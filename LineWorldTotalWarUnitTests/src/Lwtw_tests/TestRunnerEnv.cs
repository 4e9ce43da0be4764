/*
 * Defines an immutable record that carries a queue of console keys.
 */
namespace Lwtw_tests;

using System.Collections.Generic;
using System;
using LanguageExt;
using LanguageExt.Common;
using static LanguageExt.Prelude;

/// <summary>
/// Record equality compares the queue reference, not its contents, and dequeuing mutates the shared
/// queue.
/// </summary>
public record TestRunnerEnv(Queue<ConsoleKey> keyQueue);
