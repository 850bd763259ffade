// The host's part: builds the example's one small scene in code, setting each object's values as a
// loaded scene would. The tests build the same scene.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Builds every object of the scene in the constructor and keeps each part a host or test drives or
/// reads in a readonly field, so both can check the same objects after the engine steps.
/// </summary>
public class ExampleScene
{
    public readonly AudioMixer mixer = new AudioMixer();
    public readonly GameStatus status;
    public readonly Launcher player;
    public readonly Grabber rightArm, leftArm;
    public readonly GameObject wall, canvas;
    public readonly DialogueTeller teller;
    public readonly TextMeshProUGUI text;
    public readonly Hint hint;
    public readonly Image keyboardImage, gamepadImage;
    public readonly Door door;
    public readonly InventoryManager inventory;
    public readonly FollowPlayer cam;
    public readonly Sprite armClosed = new Sprite { name = "ArmClosed" }, armOpen = new Sprite { name = "ArmOpen" };
    public readonly AudioClip stepClip = new AudioClip { name = "Step" };

    public ExampleScene(bool loadOnStart)
    {
        // GameStatus is made before the player exists, so its launcher field is filled in at the
        // next Set once the player has been made.
        status = Engine.Set(new GameObject("GameStatus").AddComponent<GameStatus>(), "mixer", mixer, "loadOnStart", loadOnStart);
        // The player is a 1 by 1 box at the origin on layer 8; the tag "player" is what the
        // teller's trigger checks compare against.
        player = Box("Player", new Vector3(0, 0, 0), 8, 1, 1).gameObject.AddComponent<Launcher>();
        player.tag = "player";
        Engine.Set(status, "launcher", player);
        // The player must exist before the arms, since Arm parents each arm to player.transform
        // and hands player to its Grabber; right sits at x 1, left at x -1, each with its own pair
        // of crawl clip names.
        rightArm = Arm("RightArm", 1, "CrawlRight", "CrawlLeft");
        leftArm = Arm("LeftArm", -1, "LeftArmCrawlRight", "LeftArmCrawlLeft");
        // The wall at x 5 is 2 wide and 4 high, so it spans x 4 to 6 on layer 10.
        wall = Box("Wall", new Vector3(5, 0, 0), 10, 2, 4).gameObject;

        canvas = new GameObject("TextCanvas");
        text = Child("Text", canvas).AddComponent<TextMeshProUGUI>();
        GameObject hintObject = Child("ContinueHint", canvas);
        // Both images sit on the one ContinueHint object, and each reaches Hint wrapped in a
        // one-element array.
        keyboardImage = hintObject.AddComponent<Image>();
        gamepadImage = hintObject.AddComponent<Image>();
        hint = Engine.Set(hintObject.AddComponent<Hint>(), "keyboardHintImage", new[] { keyboardImage }, "gamepadHintImage", new[] { gamepadImage });
        // Being a trigger, this box sends OnTriggerEnter2D to every component on its object when
        // the player overlaps it, InteractableObject included, rather than a collision; the
        // example moves the player to x 10 for this.
        BoxCollider2D tellerTrigger = Box("Teller", new Vector3(10, 0, 0), 0, 2, 2);
        tellerTrigger.isTrigger = true;
        tellerTrigger.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "Type" };
        tellerTrigger.gameObject.AddComponent<InteractableObject>();
        // Two progress states are given: the first holds two sentences, the second one.
        teller = Engine.Set(tellerTrigger.gameObject.AddComponent<DialogueTeller>(), "tellerID", 2, "DisplayText", text, "continueHint", hint, "TextCanvas", canvas,
            "itemSentence", "You found the key!", "desiredItemID", 3, "waitTime", 1f, "states", new[]
            {
                new DialogueTeller.ProgressStates { sentences = new[] { "Hello there.", "Wait/ for] me." } },
                new DialogueTeller.ProgressStates { sentences = new[] { "Back again?" } }
            });
        GameObject doorObject = new GameObject("Door");
        // The Animator is added before Door, on the same object.
        doorObject.AddComponent<Animator>();
        door = doorObject.AddComponent<Door>();
        inventory = new GameObject("Inventory").AddComponent<InventoryManager>();

        // The tag "MainCamera" is what Camera.main looks for; z -10 sets it back from the objects,
        // which all lie at z 0.
        GameObject camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        // targetPos starts at the camera's own position, (0, 0, -10).
        cam = Engine.Set(camera.AddComponent<FollowPlayer>(), "player", player, "targetPos", camera.transform.position);
    }

    /// <summary>A body with a box collider of that size on that layer.</summary>
    public static BoxCollider2D Box(string name, Vector3 position, int layer, float width, float height, Transform parent = null)
    {
        GameObject g = new GameObject(name) { layer = layer };
        // The parent is set before localPosition, so position is relative to the parent; with a
        // null parent it is the world position.
        g.transform.parent = parent;
        g.transform.localPosition = position;
        // Each box has a Rigidbody2D, whose velocity the engine reads for relative velocity when
        // two non-trigger boxes touch.
        g.AddComponent<Rigidbody2D>();
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static GameObject Child(string name, GameObject parent)
    {
        // The child sits at its parent's origin and has no components of its own.
        GameObject g = new GameObject(name);
        g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(0, 0, 0);
        return g;
    }

    /// <summary>An arm on side 1 (right) or -1 (left) of the player, with its hand, grab target, joints and clips.</summary>
    Grabber Arm(string name, float side, string crawlRight, string crawlLeft)
    {
        // Each arm is a 1 by 0.5 box on layer 9, placed side units out from the player.
        GameObject arm = Box(name, new Vector3(side, 0, 0), 9, 1, 0.5f, player.transform).gameObject;
        arm.AddComponent<SpriteRenderer>();
        arm.AddComponent<AudioSource>();
        Animation anim = arm.AddComponent<Animation>();
        // Each clip is stored under its own name, since Animation.Play does nothing for a name not
        // added.
        foreach (string clip in new[] { crawlRight, crawlLeft, "Compress" })
        {
            anim.AddClip(new AnimationClip { name = clip }, clip);
        }
        GameObject target = Child(name + "GrabTarget", arm);
        // The grab target lies one more unit out along the same side, so for the right arm it sits
        // 2 units from the player.
        target.transform.localPosition = new Vector3(side, 0, 0);
        // defaultPos is half of side: (0.5, 0) for the right arm, (-0.5, 0) for the left; both
        // joints sit on the arm itself, and the sprites and step clip are the scene's, shared by
        // both arms.
        return Engine.Set(arm.AddComponent<Grabber>(), "player", player, "hand", Child(name + "Hand", arm), "grabTarget", target,
            "defaultPos", new Vector2(side / 2, 0), "grabJoint", arm.AddComponent<HingeJoint2D>(), "grabFixedJoint", arm.AddComponent<FixedJoint2D>(),
            "ArmClosed", armClosed, "ArmOpen", armOpen, "stepClip", stepClip, "setVisuals", true);
    }
}
