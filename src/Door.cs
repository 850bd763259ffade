/*
 * Plays the "Door_Open" or "Door_Close" state on this object's Animator; DialogueTeller's item
 * dialogue calls OpenDoor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;


public class Door : MonoBehaviour
{
    
    private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void OpenDoor()
    {
        anim.Play("Door_Open");
        Debug.Log("Opening door");
    }

    public void CloseDoor()
    {
        anim.Play("Door_Close");
    }
}
