using System;
using UnityEngine;
using Xunit;

// The engine stand-in is one static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from a fresh engine, as a new run of the game does, and fails on any
/// exception the game's scripts threw while it ran.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Host.Reset();
	}

	public virtual void Dispose()
	{
		Assert.Empty(Host.errors);
	}
}
