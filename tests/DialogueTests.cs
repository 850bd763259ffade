/*
 * Tests the example scene's dialogue: a teller's states and their typing, a held item opening the
 * door, a warning for a bad starting state, trigger boxes that fire once, and the text speed
 * setting. Each test drives frames through the SceneTest helpers: TalkToTeller walks the player to
 * the teller and presses Interact, and Until steps 0.02 s frames and returns the time taken.
 * Engine.Set is given a component and pairs of field names and values, and returns that component,
 * so private fields can be set before the component's first frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

public class DialogueTests : SceneTest
{
    [Fact]
    public void TellerTypesEachStateAndRepeatsTheLast()
    {
        AudioSource audio = scene.teller.GetComponent<AudioSource>();
        TalkToTeller();
        Until(HintShown);
        Assert.Equal("Hello there.", scene.text.text);
        Assert.Equal(11, audio.oneShots.Count);
        Press("Submit");
        // Until returns seconds, so typing the second sentence takes 2 to 2.2 s, which is 100 to
        // 110 frames of 0.02 s.
        Assert.InRange(Until(HintShown), 2f, 2.2f);
        Assert.Equal("Wait for\n me.", scene.text.text);
        Press("Submit");
        Assert.False(scene.canvas.activeSelf);
        // Once the teller's dialogue ends, the status holds state 1 at index 2, which is why later
        // talks open with "Back again?" instead of "Hello there.".
        Assert.Equal(1, scene.status.tellerStates[2]);
        // The canvas is closed, so Jump reaches the player again and is counted.
        Press("Jump");
        Assert.Equal(1, scene.status.jumps);

        // The loop runs twice so the test checks that the last state repeats and does not move on.
        foreach (string again in new[] { "Back again?", "Back again?" })
        {
            // Moving the player to the origin for one frame takes it away from the teller, so
            // TalkToTeller then brings it back.
            scene.player.transform.position = new Vector3(0, 0, 0);
            Engine.Step();
            TalkToTeller();
            Until(HintShown);
            Assert.Equal(again, scene.text.text);
            Press("Submit");
        }
    }

    [Fact]
    public void AHeldItemOpensTheDoorOnceThenTheDialogueGoesOn()
    {
        Animator door = scene.door.GetComponent<Animator>();
        // The inventory holds item 3 and the teller is flagged as looking for an item before it is
        // switched off and on again.
        Engine.Set(scene.inventory, "items", new List<int> { 3 });
        Engine.Set(scene.teller, "lookingForItem", true);
        scene.teller.gameObject.SetActive(false);
        Engine.Step();
        scene.teller.gameObject.SetActive(true);
        TalkToTeller();
        // Half a second after the talk starts, the found-item line is shown and the door's open
        // clip plays.
        Engine.Run(0.5f);
        Assert.Equal(("You found the key!", "Door_Open"), (scene.text.text, door.playing));
        Engine.Run(1);
        Assert.False(scene.canvas.activeSelf);

        // The next Interact goes on with the teller's usual first line, so the item only opens the
        // door once.
        Press("Interact");
        Until(HintShown);
        Assert.Equal("Hello there.", scene.text.text);
        scene.door.CloseDoor();
        Assert.Equal("Door_Close", door.playing);
    }

    [Fact]
    public void ATellerSetBelowZeroWarnsAndPlaysTheFirstState()
    {
        // Console output is captured so the warning that SetState(-1) prints can be checked, and
        // the real writer is put back before the asserts.
        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        scene.teller.SetState(-1);
        TalkToTeller();
        Until(HintShown);
        Console.SetOut(stdout);
        Assert.Contains("Warning: Dialogue progresser has improperly set initial progress", log.ToString());
        Assert.Equal("Hello there.", scene.text.text);
    }

    (DialogueManager, TextMeshProUGUI) Manager(params string[] sentences)
    {
        // Builds a DialogueManager that does not belong to the scene, with its own canvas that
        // starts inactive, its own text, the given sentences and a waitTime of 0.5 s.
        GameObject canvas = new GameObject("ManagerCanvas");
        canvas.SetActive(false);
        TextMeshProUGUI text = canvas.AddComponent<TextMeshProUGUI>();
        return (Engine.Set(new GameObject("Manager").AddComponent<DialogueManager>(), "DisplayText", text, "TextCanvas", canvas, "sentences", sentences, "waitTime", 0.5f), text);
    }

    [Fact]
    public void EventTriggersFireOnceAndOnlyForThePlayer()
    {
        (DialogueManager manager, TextMeshProUGUI text) = Manager("Hi", "Bye");
        GameObject prefab = new GameObject("Prefab");
        prefab.AddComponent<SpriteRenderer>();
        Animator animator = new GameObject("Gate").AddComponent<Animator>();
        // Makes a 1 by 1 trigger box at height y whose EventTrigger of the given type reports to
        // the manager above, copies the prefab or sets the animator's "open" bool.
        GameObject Trigger(int type, float y)
        {
            BoxCollider2D box = ExampleScene.Box("Trigger", new Vector3(0, y, 0), 0, 1, 1);
            box.isTrigger = true;
            Engine.Set(box.gameObject.AddComponent<EventTrigger>(), "type", type, "dialogueManager", manager, "prefab", prefab, "animator", animator, "animatorBool", "open");
            return box.gameObject;
        }
        GameObject spawner = Trigger(1, 20);
        Trigger(0, 10);
        Trigger(2, 30);
        // Counts prefab copies by their SpriteRenderer under the spawner box.
        int Copies() => spawner.GetComponentsInChildren<SpriteRenderer>().Length;
        void Visit(float y)
        {
            scene.player.transform.position = new Vector3(0, y, 0);
            Engine.Step();
        }

        // A rock overlapping the spawner is not the player, so no copy is made.
        ExampleScene.Box("Rock", new Vector3(0, 20, 0), 0, 1, 1);
        Engine.Step();
        Assert.Equal(0, Copies());
        Visit(10);
        Engine.Run(0.1f);
        Assert.Equal(("Hi", true), (text.text, text.gameObject.activeSelf));
        // After another 1.5 s the sentences are done, and the text is empty and hidden again.
        Engine.Run(1.5f);
        Assert.Equal(("", false), (text.text, text.gameObject.activeSelf));
        Visit(20);
        Assert.Equal(1, Copies());
        Visit(30);
        Assert.True(animator.GetBool("open"));

        // Leaving and entering each trigger again changes nothing: still one copy and no text.
        Visit(0);
        Visit(20);
        Visit(10);
        Assert.Equal((1, false), (Copies(), text.gameObject.activeSelf));
    }

    [Fact]
    public void TextSpeedFourTypesACharacterEvery20Milliseconds()
    {
        (DialogueManager manager, TextMeshProUGUI text) = Manager("abcdefghij");
        Engine.Step();
        scene.status.SetTextSpeed(4);
        manager.StartDialogue();
        // 18 frames of 5 ms make 90 ms; at one character per 20 ms that gives five characters,
        // counting the one typed at the start.
        Engine.Run(0.09f, 0.005f);
        Assert.Equal("abcde", text.text);
        // The teller types at the same faster speed, so its first sentence is shown after 0.2 to
        // 0.26 s.
        TalkToTeller();
        Assert.InRange(Until(HintShown), 0.2f, 0.26f);
    }
}
