using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine with empty saved data.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string _prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected EngineTest()
    {
        EngineHost.Reset(_prefsPath);
    }

    public void Dispose()
    {
        EngineHost.Reset(_prefsPath);
        File.Delete(_prefsPath);
    }
}
