using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's body. Its two arms are the Grabbers on its children; the player's buttons are read
/// here and handed on to the arms and to GameStatus, unless a dialogue has taken control.
/// </summary>
public class Launcher : MonoBehaviour
{
    public bool tryingGrab, walking;

    private Grabber[] arms;
    private GameStatus status;
    private bool controlLost;
    private GameObject dialogueObject;
    private string dialogueType;

    void Start()
    {
        arms = GetComponentsInChildren<Grabber>();
        status = FindObjectOfType<GameStatus>();
    }

    void Update()
    {
        if (controlLost)
        {
            if (dialogueType == "teller" && Input.GetButtonDown("Submit"))
            {
                dialogueObject.GetComponent<DialogueTeller>().Continue();
            }
            return;
        }

        tryingGrab = Input.GetButton("Grab");
        if (tryingGrab)
        {
            foreach (Grabber arm in arms)
            {
                arm.StartCoroutine("TryGrab");
            }
        }

        if (Input.GetButtonDown("Right") || Input.GetButtonDown("Left"))
        {
            walking = true;
            foreach (Grabber arm in arms)
            {
                arm.Walk(Input.GetButtonDown("Right"));
            }
        }
        else if (Input.GetButtonUp("Right") || Input.GetButtonUp("Left"))
        {
            foreach (Grabber arm in arms)
            {
                arm.StopWalking();
            }
            walking = false;
        }

        if (Input.GetButtonDown("Jump"))
        {
            foreach (Grabber arm in arms)
            {
                arm.Jump();
            }
            status.SetPlayerPos(transform);
            status.AddJump();
        }
    }

    /// <summary>
    /// The arm whose hand this is holds the wall: its fixed joint is anchored at the hand's point in
    /// the wall's local space.
    /// </summary>
    public void Grab(GameObject hand, Rigidbody2D wall)
    {
        foreach (Grabber arm in arms)
        {
            if (arm.hand == hand)
            {
                arm.grabFixedJoint.connectedBody = wall;
                arm.grabFixedJoint.connectedAnchor = wall.transform.InverseTransformPoint(hand.transform.position);
                arm.grabFixedJoint.enabled = true;
                arm.grabbing = true;
            }
        }
    }

    public void Ungrab(Grabber arm)
    {
        arm.WalkUngrab();
    }

    public void FullUngrab()
    {
        foreach (Grabber arm in arms)
        {
            Ungrab(arm);
        }
    }

    public void LoseControl(bool lose)
    {
        controlLost = lose;
    }

    public void SetDialogue(GameObject obj, string type)
    {
        dialogueObject = obj;
        dialogueType = type;
    }

    /// <summary>
    /// Read by Hint in Awake, before any Start has run, so GameStatus is looked up here.
    /// </summary>
    public int GetHintType()
    {
        return FindObjectOfType<GameStatus>().GetHintType();
    }

    public void SetPlayerPos(float[] position, float rotation)
    {
        transform.position = new Vector3(position[0], position[1], position[2]);
        transform.eulerAngles = new Vector3(0, 0, rotation);
    }
}
