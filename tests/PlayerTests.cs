/*
 * Tests the player's arms and input in the example scene: grabbing the wall and letting go of it,
 * walls that break or become electric, crawl and compress animations, the jump save, input blocked
 * during dialogue, and impact sounds. Input.Press without Release keeps a button held across
 * frames, while the SceneTest helper Press holds it for one frame and then releases it. Positions
 * and collider boxes are set directly and followed by Engine.Step or Engine.Run, so each assert
 * sees the state after at least one frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void GrabHoldsTheWallInReachAndOpensAnEmptyHand()
    {
        // With nothing in reach, holding Grab leaves the right arm open and white and not
        // grabbing.
        Input.Press("Grab");
        Engine.Step();
        SpriteRenderer right = scene.rightArm.GetComponent<SpriteRenderer>(), left = scene.leftArm.GetComponent<SpriteRenderer>();
        Assert.Equal((scene.armOpen, Color.white), (right.sprite, right.color));
        Assert.False(scene.rightArm.grabbing);

        // At x = 2 the wall is in reach, and the held Grab takes it within 0.1 s.
        scene.player.transform.position = new Vector3(2, 0, 0);
        Engine.Run(0.1f);
        FixedJoint2D joint = scene.rightArm.grabFixedJoint;
        Assert.True(scene.rightArm.grabbing && joint.enabled);
        Assert.Same(scene.wall.GetComponent<Rigidbody2D>(), joint.connectedBody);
        Assert.Equal(new Vector3(-1.5f, 0, 0), (Vector3)joint.connectedAnchor);
        Assert.Equal((scene.armClosed, Color.gray), (right.sprite, right.color));
        Assert.Equal((scene.armOpen, Color.white), (left.sprite, left.color));
        // Only the right arm reaches the wall, so the left joint has no body.
        Assert.Null(scene.leftArm.grabFixedJoint.connectedBody);
    }

    [Fact]
    public void ArmsLetGoOfAWallOutOfReachOrTurnedElectric()
    {
        scene.player.transform.position = new Vector3(2, 0, 0);
        Press("Grab");
        // Moving the wall to x = 9 puts it out of reach, and one frame turns the grab and the
        // joint off.
        scene.wall.transform.position = new Vector3(9, 0, 0);
        Engine.Step();
        Assert.False(scene.rightArm.grabbing || scene.rightArm.grabFixedJoint.enabled);

        // A 6-wide trigger block on layer 10 at the player's position lets both arms grab it until
        // its Electrical component moves it to layer 11 after the 0.3 s initial wait.
        BoxCollider2D block = ExampleScene.Box("Block", new Vector3(2, 0, 0), 10, 6, 1);
        block.isTrigger = true;
        block.gameObject.AddComponent<SpriteRenderer>();
        Engine.Set(block.gameObject.AddComponent<Electrical>(), "initialWait", 0.3f);
        Input.Press("Grab");
        Engine.Run(0.1f);
        Assert.True(scene.rightArm.grabbing && scene.leftArm.grabbing);
        Until(() => block.gameObject.layer == 11);
        Assert.False(scene.rightArm.grabbing || scene.leftArm.grabbing);
    }

    [Fact]
    public void ABreakingWallIsGoneAfterItsBreakTimeAndTheArmLetsGo()
    {
        scene.wall.tag = "break";
        Engine.Set(scene.wall.AddComponent<BreakingBlock>(), "breakTime", 0.5f);
        scene.player.transform.position = new Vector3(2, 0, 0);
        Input.Press("Grab");
        // With a breakTime of 0.5 s, the wall is still there at 0.4 s and gone by 0.6 s, and the
        // arm has let go.
        Engine.Run(0.4f);
        Assert.True(scene.wall.activeSelf && scene.rightArm.grabbing);
        Engine.Run(0.2f);
        Assert.False(scene.wall.activeSelf || scene.rightArm.grabbing);
    }

    [Fact]
    public void WalkingPlaysEachArmsCrawlUntilReleased()
    {
        Animation right = scene.rightArm.GetComponent<Animation>(), left = scene.leftArm.GetComponent<Animation>();
        Input.Press("Right");
        Engine.Step();
        Assert.True(scene.player.walking);
        Assert.Equal(("CrawlRight", "LeftArmCrawlRight"), (right.playing, left.playing));

        // The arm's scale is changed here so the test can show that release puts it back to one.
        scene.rightArm.transform.localScale = new Vector3(1.2f, 1, 1);
        Input.Release("Right");
        Engine.Step();
        Assert.False(scene.player.walking || right.enabled || left.enabled);
        Assert.Equal((null, null), (right.playing, left.playing));
        Assert.Equal(Vector3.one, scene.rightArm.transform.localScale);
    }

    [Fact]
    public void JumpCompressesBothArmsAndSavesThePosition()
    {
        scene.player.transform.position = new Vector3(4, 2, 0);
        Press("Jump");
        Assert.Equal(("Compress", "Compress"), (scene.rightArm.GetComponent<Animation>().playing, scene.leftArm.GetComponent<Animation>().playing));
        Assert.Equal(1, scene.status.jumps);
        // SaveSystem.LoadData returns the position that the jump saved as three floats.
        Assert.Equal(new[] { 4f, 2f, 0f }, SaveSystem.LoadData(scene.status).playerPosition);
    }

    [Fact]
    public void WhileATellerTalksOnlySubmitWorks()
    {
        TalkToTeller();
        Until(HintShown);
        // Grab, Right and Jump are all held during the talk, and none of them reaches the player.
        Input.Press("Grab");
        Input.Press("Right");
        Input.Press("Jump");
        Engine.Step();
        Assert.False(scene.player.tryingGrab || scene.player.walking);
        Assert.Null(scene.rightArm.GetComponent<Animation>().playing);
        Assert.Equal(0, scene.status.jumps);

        // Submit skips the shown hint and starts typing the next sentence, so only its first
        // letter is shown.
        Press("Submit");
        Assert.False(HintShown());
        Assert.Equal("W", scene.text.text);
    }

    [Fact]
    public void ImpactsFasterThanFivePlayTheStepClipUnlessWalking()
    {
        AudioSource audio = scene.rightArm.GetComponent<AudioSource>();
        // Sets the arm's speed, puts the wall on the arm for one frame and then far away, so each
        // call makes one impact.
        void Hit(float speed)
        {
            scene.rightArm.GetComponent<Rigidbody2D>().velocity = new Vector2(speed, 0);
            scene.wall.transform.position = new Vector3(2, 0, 0);
            Engine.Step();
            scene.wall.transform.position = new Vector3(9, 0, 0);
            Engine.Step();
        }

        Engine.Step();
        Hit(15);
        // Speed 15 plays the step clip once at volume 0.5; speed 5 and speed 15 while walking add
        // nothing.
        Assert.Equal((scene.stepClip, 0.5f), audio.oneShots.Single());
        Hit(5);
        Input.Press("Right");
        Engine.Step();
        Hit(15);
        Assert.Single(audio.oneShots);
    }
}
