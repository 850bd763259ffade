using UnityEngine;

/// <summary>
/// Lets the player talk to the teller on this object: while an object tagged "player" is inside the
/// trigger, "Interact" starts the interaction. Once the dialogue has started it waits until the
/// player leaves.
/// </summary>
public class InteractableObject : MonoBehaviour
{
    private DialogueTeller teller;
    private bool playerInside, interactable = true;

    void Start()
    {
        teller = GetComponent<DialogueTeller>();
    }

    void Update()
    {
        if (playerInside && interactable && Input.GetButtonDown("Interact"))
        {
            teller.StartInteraction();
        }
    }

    public void RemoveInteractibility()
    {
        interactable = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "player")
        {
            playerInside = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "player")
        {
            playerInside = false;
            interactable = true;
            teller.Untrigger();
        }
    }
}
