/*
 * Runs a one-time action when a collider tagged "player" first enters this trigger. Type 0 starts
 * the DialogueManager's dialogue, type 1 spawns the prefab as a child of this object, and type 2
 * sets animatorBool to true. Any type still sets triggered, so later entries do nothing.
 */
using UnityEngine;

public class EventTrigger : MonoBehaviour
{
    [SerializeField]
    private int type;
    [Header("Type 0")]
    [SerializeField]
    private DialogueManager dialogueManager;
    [Header("Type 1")]
    [SerializeField]
    private GameObject prefab;
    [Header("Type 2")]
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private string animatorBool;

    private bool triggered;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "player" && !triggered)
        {
            if(type == 0)
            {
                dialogueManager.StartDialogue();
            }

            if(type == 1)
            {
                Instantiate(prefab, transform);
            }

            if(type == 2)
            {
                animator.SetBool(animatorBool, true);
            }

            triggered = true;
        }
    }
}
