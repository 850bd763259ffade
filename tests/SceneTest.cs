using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's scene in an emptied engine with a save folder of its own.</summary>
public abstract class SceneTest
{
    protected ExampleScene scene;

    protected SceneTest(bool loadOnStart = false)
    {
        Engine.Reset(Directory.CreateTempSubdirectory().FullName);
        scene = new ExampleScene(loadOnStart);
    }

    protected static void Press(string button)
    {
        Input.Press(button);
        Engine.Step();
        Input.Release(button);
        Engine.Step();
    }

    /// <summary>Runs frames until the condition holds, and returns the seconds that took.</summary>
    protected static float Until(Func<bool> condition, float deltaTime = 0.02f)
    {
        int frames = 0;
        for (; !condition(); frames++)
        {
            Assert.True(frames < 1000, "waited too long");
            Engine.Step(deltaTime);
        }
        return frames * deltaTime;
    }

    protected bool HintShown() => scene.hint.gameObject.activeSelf;

    protected void TalkToTeller()
    {
        scene.player.transform.position = new Vector3(10, 0, 0);
        Engine.Step();
        Press("Interact");
    }
}
