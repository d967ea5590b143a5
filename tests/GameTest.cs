using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh engine; a script exception logged by the engine fails the test.
public abstract class GameTest : IDisposable
{
    protected GameTest() => Host.Reset();

    public void Dispose() => Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));
}
