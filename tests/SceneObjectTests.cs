/*
 * Tests scene objects: camera following and locked targets, a fake block that turns see-through,
 * the FPS text, and an electrical block's timing. Each test places objects, runs frames through
 * Engine.Step, Engine.Run or Until, and checks the state that results.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class SceneObjectTests : SceneTest
{
    [Fact]
    public void CameraFollowsOrEasesAsItsLocksSay()
    {
        Transform cam = scene.cam.transform;
        Engine.Step();
        scene.player.transform.position = new Vector3(3, 0, 0);
        scene.cam.SetFollow(true);
        scene.cam.ForceUpdate();
        Assert.Equal(new Vector3(0.2f, 0, -10), cam.position);

        scene.player.transform.position = new Vector3(3, 4, 0);
        // With x locked to the target, x goes to 1 while y keeps easing toward the player's y of
        // 4.
        scene.cam.SetTarget(new Vector3(1, 5, -10), true, false);
        Until(() => cam.position.x == 1);
        Assert.Equal(-10, cam.position.z);
        float y = cam.position.y;
        Engine.Step();
        // Each frame covers three quarters of the gap, so a y of 1 becomes 1 + 0.75 × 3 = 3.25.
        Assert.Equal(y + 0.75f * (4 - y), cam.position.y, 0.001f);

        // With y locked, y goes to 5 and x follows the player to 3.
        scene.cam.SetTarget(new Vector3(1, 5, -10), false, true);
        Until(() => cam.position.y == 5);
        Engine.Run(1);
        Assert.Equal(new Vector3(3, 5, -10), cam.position);

        // Both locks move the camera onto the target in one frame.
        scene.cam.SetTarget(new Vector3(-2, 1, -10), true, true);
        Engine.Step();
        Assert.Equal(new Vector3(-2, 1, -10), cam.position);

        // With no follow and no locks, the camera eases to the target within 3 s.
        scene.cam.SetFollow(false);
        scene.cam.SetTarget(new Vector3(7, 1, -10), false, false);
        Engine.Run(3);
        Assert.Equal(new Vector3(7, 1, -10), cam.position);
    }

    [Fact]
    public void FakeBlockIsSeeThroughWhileThePlayerIsInside()
    {
        BoxCollider2D block = ExampleScene.Box("Fake", new Vector3(0, 6, 0), 0, 2, 2);
        SpriteRenderer sprite = block.gameObject.AddComponent<SpriteRenderer>();
        block.gameObject.AddComponent<FakeBlock>();
        scene.player.transform.position = new Vector3(0.5f, 6, 0);
        Engine.Step();
        // The sprite is fully transparent while the player stands inside and opaque again once it
        // leaves.
        Assert.Equal(0, sprite.color.a);
        scene.player.transform.position = new Vector3(0, 0, 0);
        Engine.Step();
        Assert.Equal(1, sprite.color.a);
    }

    [Fact]
    public void FpsDisplayShowsTheRoundedFrameRate()
    {
        TextMeshProUGUI text = new GameObject("FPS").AddComponent<TextMeshProUGUI>();
        text.gameObject.AddComponent<FPSDisplay>();
        // Frames of 0.016 s give 1 / 0.016 = 62.5 frames per second, shown as "62".
        Engine.Run(0.2f, 0.016f);
        Assert.Equal("62", text.text);
    }

    [Fact]
    public void ElectricalBlockTurnsOnAndOffInTurn()
    {
        GameObject block = ExampleScene.Box("Block", new Vector3(0, -6, 0), 10, 1, 1).gameObject;
        SpriteRenderer sprite = block.AddComponent<SpriteRenderer>();
        AudioSource sound = block.AddComponent<AudioSource>();
        // The block turns on after the 0.5 s wait, goes off 1 s later at 1.5 s, and is on again by
        // 3.6 s after its 2 s interval.
        Engine.Set(block.AddComponent<Electrical>(), "initialWait", 0.5f, "electricityDur", 1f, "electricalInterval", 2f);
        Engine.Run(0.6f);
        Assert.Equal((11, Color.yellow, true), (block.layer, sprite.color, sound.isPlaying));
        Engine.Run(1);
        Assert.Equal((10, Color.white, false), (block.layer, sprite.color, sound.isPlaying));
        Engine.Run(2);
        Assert.Equal(11, block.layer);
    }
}
