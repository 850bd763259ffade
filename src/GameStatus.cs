/*
 * Keeps game statistics and progress in one object that survives scene loads, and copies them to
 * and from GameData for SaveSystem. On Start the first instance persists. With loadOnStart, that
 * instance loads saved data and pushes it into the Launcher, every Carrier and every
 * DialogueTeller, or writes default volume and text-speed prefs when no save exists. It counts
 * play time in real-time seconds, saves on every jump, fall and on quit, and pushes hint type,
 * mixer volume and text speed out to the matching objects in the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class GameData
{
    //FOR SAVING

    public int jumps;
    public int falls;
    public float timePlayed;
    public float[] playerPosition = new float[3];
    public float playerRotation;
    public bool[] cInts = new bool[6];
    public int progress;
    public bool tutorialCompleted;
    /// <summary>
    /// Indexed by a DialogueTeller's tellerID; each value is the progress state that teller will
    /// tell next.
    /// </summary>
    public int[] tellerStates = new int[9];//0 always starts at 0, displays first dialogue

    /// <summary>
    /// playerPosition is copied element by element. cInts and tellerStates are assigned by
    /// reference, so this GameData shares those arrays with the GameStatus it was built from.
    /// </summary>
    public GameData(GameStatus gameStatus)
    {
        jumps = gameStatus.jumps;
        falls = gameStatus.falls;
        timePlayed = gameStatus.timePlayed;
        for (int i = 0; i < 3; i++)
        {
            playerPosition[i] = gameStatus.playerPosition[i];
        }
        playerRotation = gameStatus.playerRotation;
        cInts = gameStatus.cInts;
        progress = gameStatus.progress;
        tutorialCompleted = gameStatus.tutorialCompleted;
        tellerStates = gameStatus.tellerStates;
        
    }
}

public class GameStatus : MonoBehaviour
{
    [SerializeField]
    private Launcher launcher;
    [SerializeField]
    private AudioMixer mixer;

    public int jumps, falls;
    public float timePlayed;
    public float[] playerPosition = new float[3];
    public float playerRotation;
    public bool[] cInts = new bool[6];
    public int progress;
    public bool tutorialCompleted;
    public int[] tellerStates = new int[9];//0 always starts at 0, displays first dialogue
    
    private int hintType;

    [Header("DEBUG ONLY")]
    [SerializeField]
    private bool loadOnStart;
    void Start()
    {
        // A second GameStatus in a loaded scene destroys itself and loads no save, but Start carries
        // on, so the rest below still runs once on the copy being destroyed.
        bool kept = SetUpSingleton();

        if (loadOnStart && kept)
        {
            GameData data = SaveSystem.LoadData(this);
            if (data != null)
            {
                Load(data);
            }
            else
            {
                NewSave();
            }
        }
        

        StartCoroutine(AddTime());
        SetHintType(0);
        SetMixerLevel(PlayerPrefs.GetFloat("volume"));
        // Example: a stored text speed of 1 becomes a delay of 0.065 s per character in
        // SetTextSpeed.
        SetTextSpeed(PlayerPrefs.GetFloat("textSpeed"));
    }

    void NewSave()
    {
        Debug.Log("NEW SAVE");
        // These defaults are only written here; the values Start reads next come from PlayerPrefs.
        PlayerPrefs.SetFloat("volume", .75f);
        PlayerPrefs.SetFloat("textSpeed", 1);
    }

    public void SetPlayerPos(Transform playerTransform)
    {
        playerPosition[0] = playerTransform.position.x;
        playerPosition[1] = playerTransform.position.y;
        playerPosition[2] = playerTransform.position.z;
        playerRotation = playerTransform.eulerAngles.z;
    }

    void OnApplicationQuit()
    {
        Save();
    }

    public void AddJump()
    {
        jumps++;
        Save();
    }

    public void AddFall()
    {
        falls ++;
        Save();
    }

    public IEnumerator AddTime()
    {
        // Uses real time, so counting continues while timeScale is 0. Each tick starts a new
        // coroutine for the next second.
        yield return new WaitForSecondsRealtime(1);
        timePlayed++;
        StartCoroutine(AddTime());
    }

    public void cInted(int c)
    {
        cInts[c] = true;
    }

    public bool GetCInted(int c)
    {
        Debug.Log("cInted = " + cInts[c].ToString());
        return cInts[c];
    }

    public void Save()
    {
        SaveSystem.SaveData(this);
        PlayerPrefs.Save();
    }

    public void Load(GameData data)
    {
        jumps = data.jumps;
        falls = data.falls;
        timePlayed = data.timePlayed;
        Debug.Log("Time played = " + timePlayed.ToString());
        for(int i = 0; i < 3; i++)
        {
            playerPosition[i] = data.playerPosition[i];
        }
        playerRotation = data.playerRotation;
        // The player is moved to the saved position and rotation before the other state is
        // restored.
        launcher.SetPlayerPos(playerPosition, playerRotation);
        cInts = data.cInts;
        // Carriers are updated only after cInts holds the loaded flags.
        foreach(Carrier c in FindObjectsOfType<Carrier>())
        {
            c.SetInted();
        }
        progress = data.progress;
        tutorialCompleted = data.tutorialCompleted;
        tellerStates = data.tellerStates;
        foreach (DialogueTeller t in FindObjectsOfType<DialogueTeller>())
        {
            // Each teller is set to the entry at its own ID, so every ID in the scene must be
            // within the loaded array.
            t.SetState(tellerStates[t.GetID()]);
        }
    }

    public void SetTextSpeed(float speed)
    {
        // Maps a setting to a per-character delay: 0 gives 0.08 s, 1 gives 0.065 s and 2 gives
        // 0.05 s, so a higher setting types faster.
        speed = (speed * -0.015f) + 0.08f;
        foreach (DialogueTeller d in FindObjectsOfType<DialogueTeller>())
        {
            d.SetTypeSpeed(speed);
        }

        foreach (DialogueManager d in FindObjectsOfType<DialogueManager>())
        {
            d.SetTypeSpeed(speed);
        }
    }

    bool SetUpSingleton()
    {
        // The count includes this object, so any GameStatus other than the first one found
        // destroys itself.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
            return false;
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            return true;
        }
    }

    public void SetProgress(int p)
    {
        // Progress only goes up; a lower or equal value is ignored.
        if(p > progress)
        {
            progress = p;
        }
    }

    public void SetHintType(int type)
    {
        hintType = type;
        foreach (Hint h in FindObjectsOfType<Hint>())
        {
            h.SetHintImages(hintType);
        }
        Debug.Log("Hint Types Set");
    }

    public int GetHintType()
    {
        return hintType;
    }

    public void SetMixerLevel(float l)
    {
        // Turns a linear 0–1 level into decibels: 1 gives 0 dB and 0.75 gives about -2.5 dB.
        mixer.SetFloat("AudioVol", Mathf.Log10(l) * 20);
    }

    public bool GetTutorialCompleted()
    {
        return tutorialCompleted;
    }

    public void CompleteTutorial()
    {
        tutorialCompleted = true;
    }

    public void SetTellerState(int id, int state)
    {
        // id must be a valid index; the default array holds IDs 0 to 8.
        tellerStates[id] = state;
    }
}
