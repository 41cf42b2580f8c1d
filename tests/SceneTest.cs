using System;
using UnityEngine;
using Xunit;

// The scene and the game's hubs are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and runs frames as the engine would.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        Engine.ClearScene();
    }

    public void Dispose()
    {
        Engine.ClearScene();
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame();
        }
    }

    protected static void Seconds(float seconds)
    {
        Frames((int)Math.Ceiling(seconds / Time.deltaTime));
    }
}
