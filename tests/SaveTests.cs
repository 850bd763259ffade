/*
 * Tests GameStatus and its saves, with the scene built so that it loads on start. Status calls
 * such as AddFall, SetTellerState and cInted are checked both on the live status and through a new
 * scene made after Engine.Reset with the same save folder. Other tests cover the volume and text
 * speed of a new save, whole seconds of play time, progress that never goes down, hint images, and
 * a single GameStatus.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveTests : SceneTest
{
    public SaveTests() : base(true) { }

    [Fact]
    public void FirstStartMakesANewSave()
    {
        Engine.Step();
        // A new save sets the mixer's AudioVol to about -2.5.
        Assert.True(scene.mixer.GetFloat("AudioVol", out float volume));
        Assert.Equal(-2.5f, volume, 0.01f);
        TalkToTeller();
        // With 5 ms frames, the teller's first sentence is shown after 0.76 to 0.8 s under the new
        // save's text speed.
        Assert.InRange(Until(HintShown, 0.005f), 0.76f, 0.8f);
    }

    [Fact]
    public void AddFallAndQuitSaveWhatANewSceneLoads()
    {
        Carrier Carrier(int id) => Engine.Set(new GameObject("Carrier").AddComponent<Carrier>(), "id", id);
        // 2.5 s of play saves a timePlayed of 2, as only whole seconds count.
        Engine.Run(2.5f);
        scene.player.transform.position = new Vector3(1, 2, 0);
        scene.player.transform.eulerAngles = new Vector3(0, 0, 30);
        scene.status.SetPlayerPos(scene.player.transform);
        // Marks carrier id 1, which the new scene below turns off while carrier 0 stays on.
        scene.status.cInted(1);
        scene.status.SetTellerState(2, 1);
        scene.status.AddFall();
        Assert.Equal(1, SaveSystem.LoadData(scene.status).falls);
        scene.status.SetProgress(2);
        scene.status.CompleteTutorial();
        Application.Quit();

        // The engine is reset to the same save folder, so the new scene loads what Quit saved;
        // jumps were never added, so they load as 0.
        Engine.Reset(Application.persistentDataPath);
        scene = new ExampleScene(true);
        Carrier kept = Carrier(0), taken = Carrier(1);
        Engine.Step();
        GameStatus status = scene.status;
        Assert.Equal((0, 1, 2f, 2, true), (status.jumps, status.falls, status.timePlayed, status.progress, status.tutorialCompleted));
        Assert.Equal(new Vector3(1, 2, 0), scene.player.transform.position);
        Assert.Equal(30, scene.player.transform.eulerAngles.z);
        Assert.Equal((true, false), (kept.gameObject.activeSelf, taken.gameObject.activeSelf));
        TalkToTeller();
        Until(HintShown);
        Assert.Equal("Back again?", scene.text.text);
    }

    [Fact]
    public void TimePlayedGrowsEachSecond()
    {
        Engine.Run(2.5f);
        Assert.Equal(2, scene.status.timePlayed);
    }

    [Fact]
    public void ProgressNeverGoesDownAndTheTutorialCompletes()
    {
        scene.status.SetProgress(3);
        scene.status.SetProgress(1);
        Assert.Equal(3, scene.status.progress);
        scene.status.CompleteTutorial();
        Assert.True(scene.status.GetTutorialCompleted());
    }

    [Fact]
    public void HintTypeSwitchesTheImagesOfEveryHintAndOfOneShownLater()
    {
        GameObject shown = new GameObject("Hint");
        Image keyboard = shown.AddComponent<Image>(), gamepad = shown.AddComponent<Image>();
        Engine.Set(shown.AddComponent<Hint>(), "keyboardHintImage", new[] { keyboard }, "gamepadHintImage", new[] { gamepad });
        Engine.Step();
        scene.status.SetHintType(1);
        // Only hints that are active when SetHintType is called switch; the scene's inactive hint
        // keeps its keyboard image until it is shown and asked again.
        Assert.Equal((false, true), (keyboard.enabled, gamepad.enabled));
        Assert.Equal((true, false), (scene.keyboardImage.enabled, scene.gamepadImage.enabled));
        scene.hint.gameObject.SetActive(true);
        scene.hint.SetHintType();
        Assert.Equal((false, true), (scene.keyboardImage.enabled, scene.gamepadImage.enabled));
        scene.status.SetHintType(0);
        Assert.Equal((true, false), (keyboard.enabled, gamepad.enabled));
    }

    [Fact]
    public void ASecondGameStatusDestroysItself()
    {
        Engine.Step();
        // A second GameStatus is gone after one frame and the first one stays the one found.
        GameStatus second = Engine.Set(new GameObject("GameStatus").AddComponent<GameStatus>(), "mixer", scene.mixer);
        Engine.Step();
        Assert.False(second);
        Assert.Same(scene.status, Object.FindObjectOfType<GameStatus>());
    }
}
