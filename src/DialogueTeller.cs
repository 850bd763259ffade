/*
 * Types a teller's lines into a UI text box one character at a time, with a click sound for each
 * character that is not whitespace. StartInteraction takes control from the player and picks one
 * of two paths. If the player holds desiredItemID and lookingForItem is set, ItemDialogue types
 * itemSentence once and opens a Door. Otherwise StartDialogue runs Type over the sentences of the
 * current progress state. Type waits for Continue between sentences, then hands control back and
 * records the next state in GameStatus under tellerID. Continue raises the shared cont flag for
 * one frame and speeds up typing until the next sentence starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class DialogueTeller : MonoBehaviour
{
    [SerializeField]
    private int tellerID;
    [SerializeField]
    private TextMeshProUGUI DisplayText;
    [SerializeField]
    private Hint continueHint;
    private InventoryManager iM;
    private GameStatus status;

    [Space]
    [SerializeField]
    private string itemSentence;

    /// <summary>
    /// stateIndex picks the entry of states being told. It goes up by one after each full telling
    /// and is clamped in StartDialogue, so once the last state is reached it repeats.
    /// </summary>
    private int stateIndex, sentenceIndex;
    [SerializeField]
    private ProgressStates[] states = new ProgressStates[1];
    [SerializeField]
    private GameObject TextCanvas;

    [SerializeField]
    private string post;
    [SerializeField]
    private GameObject[] postObject;
    
    /// <summary>
    /// typeSpeed is the per-character delay set by SetTypeSpeed. tempTypeSpeed is the delay
    /// actually used; Type resets it to typeSpeed at each sentence and Continue cuts it to a fifth.
    /// </summary>
    private float typeSpeed = 0.02f, tempTypeSpeed = 0.02f;
    private bool waiting;
    [SerializeField]
    private float waitTime = 2;

    [SerializeField]
    public bool triggered;
    [SerializeField]
    private bool lookingForItem;
    [SerializeField]
    private int desiredItemID;

    private AudioSource audioSource;
    private Launcher player;
    private InteractableObject interObj;

    /// <summary>
    /// Set for exactly one frame by ContinueCoroutine; Type polls it to move past a finished
    /// sentence.
    /// </summary>
    private bool cont;
    void Start()
    {
        TextCanvas.SetActive(false);
        iM = FindObjectOfType<InventoryManager>();
        audioSource = GetComponent<AudioSource>();
        player = FindObjectOfType<Launcher>();
        interObj = GetComponent<InteractableObject>();
        status = FindObjectOfType<GameStatus>();
        continueHint.gameObject.SetActive(false);
    }

    public void StartInteraction()
    {
        // Both the item and the lookingForItem flag are needed. ItemDialogue clears the flag, so
        // the item path runs at most once and later interactions fall through to StartDialogue.
        if(iM.ContainsItem(desiredItemID) && lookingForItem)
        {
            StartCoroutine(ItemDialogue());
        }
        else
        {
            StartDialogue(); 
        }
        triggered = true;
        // Both paths give control back later: ItemDialogue when its sentence is typed, Type after
        // the last sentence.
        player.LoseControl(true);
        player.SetDialogue(gameObject, "teller");
    }

    [System.Serializable]
    public class ProgressStates
    {
        [SerializeField]
        public string[] sentences = new string[1];
    }

    public void StartDialogue()
    {
        Debug.Log("Dialog started");
        // A negative index from the Inspector or from SetState is pulled up to the first state.
        if (stateIndex < 0)
        {
            Debug.LogWarning("Dialogue progresser has improperly set initial progress");
            stateIndex = 0;
        }

        // Example: with 3 states, a telling of state 2 leaves stateIndex at 3; this pulls it back
        // to 2, so the final state is told again.
        if (stateIndex >= states.Length)
        {
            stateIndex = states.Length - 1;
        }

        interObj.RemoveInteractibility();
        StartCoroutine(Type());
    }

    IEnumerator ItemDialogue()
    {   
        TextCanvas.SetActive(true);
        // The sentence is added to whatever text is already shown, and it uses the current
        // tempTypeSpeed, not a freshly reset one.
        foreach(char c in itemSentence.ToCharArray())
        {
            if (!char.IsWhiteSpace(c))
            {
                 audioSource.PlayOneShot(audioSource.clip);
            }

            DisplayText.text += c;
            yield return new WaitForSeconds(tempTypeSpeed);
        }
        // Opens the first Door found in the scene. The text then stays up for waitTime seconds
        // after control has already returned.
        FindObjectOfType<Door>().OpenDoor();
        player.LoseControl(false);
        lookingForItem = false;
        yield return new WaitForSeconds(waitTime);
        DisplayText.text = "";
        TextCanvas.SetActive(false);
    }

    IEnumerator Type()
    {
        TextCanvas.SetActive(true);
        for (int i = 0; i < states[stateIndex].sentences.Length; i++)
        {
            DisplayText.text = "";
            tempTypeSpeed = typeSpeed;
            foreach (char c in states[stateIndex].sentences[i].ToCharArray())
            {
                // Inline markup: ']' becomes a newline and '/' adds a one-second pause. Neither is
                // printed or sounded. Other whitespace is printed silently.
                if (!char.IsWhiteSpace(c) && c.ToString() != "]" && c.ToString() != "/")
                {
                    audioSource.PlayOneShot(audioSource.clip);
                    DisplayText.text += c;
                }
                else if (c.ToString() == "]")
                {
                    DisplayText.text += "\n";
                }
                else if (c.ToString() == "/")
                {
                    yield return new WaitForSeconds(1);
                }
                else
                {
                    DisplayText.text += c;
                }

                // Every character, markup included, is followed by the current per-character
                // delay.
                yield return new WaitForSeconds(tempTypeSpeed);
            }
            if(i == states[stateIndex].sentences.Length-1)
            {
                Debug.Log("Last sentence finished, freeing control");
            }

            continueHint.gameObject.SetActive(true);
            continueHint.SetHintType();

            // cont is cleared at the end of the frame in which it was raised, so only a Continue
            // that lands while this loop is waiting advances the sentence.
            while (!cont)
            {
                yield return new WaitForEndOfFrame();
            }

            continueHint.gameObject.SetActive(false);
        }
        player.LoseControl(false);
        DisplayText.text = "";
        TextCanvas.SetActive(false);
        // The saved value is the state to tell next time. tellerID must be a valid index into
        // GameStatus.tellerStates.
        stateIndex++;
        status.SetTellerState(tellerID, stateIndex);
    }

    public void Untrigger()
    {
        triggered = false;
    }

    public void Continue()
    {
        StartCoroutine(ContinueCoroutine());
        // Example: a typeSpeed of 0.02 s gives 0.004 s per character for the rest of the current
        // sentence.
        tempTypeSpeed = typeSpeed/5;
    }

    IEnumerator ContinueCoroutine()
    {
        cont = true;
        yield return new WaitForEndOfFrame();
        cont = false;
    }

    public void SetTypeSpeed(float s)
    {
        typeSpeed = s;
        tempTypeSpeed = typeSpeed;
    }

    public void SetState(int s)
    {
        stateIndex = s;
    }

    public int GetID()
    {
        return tellerID;
    }
}
