/*
 * Shows either keyboard or gamepad prompt images. Hint type 0 enables every keyboard image and
 * disables every gamepad image, and any other value does the reverse. Awake and SetHintType read
 * the type from the Launcher, while GameStatus.SetHintType passes a type to every Hint directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hint : MonoBehaviour
{
    [SerializeField]
    private Image[] keyboardHintImage;
    [SerializeField]
    private Image[] gamepadHintImage;

    private Launcher player;
    
    private void Awake()
    {
        Debug.Log(name + " HINT STARTING");
        player = FindObjectOfType<Launcher>();
        SetHintImages(player.GetHintType());
        Debug.Log(name + "Hint TYPE: " + player.GetHintType());
    }

    public void SetHintType()
    {
        SetHintImages(player.GetHintType());
    }

    public void SetHintImages(int t)
    {
        // The logged value is the Launcher's type, which can differ from t when GameStatus passes
        // its own value.
        Debug.Log(name + "Hint TYPE: " + player.GetHintType());
        if (t == 0)
        {
            foreach (Image i in keyboardHintImage)
            {
                i.enabled = true;
            }

            foreach (Image i in gamepadHintImage)
            {
                i.enabled = false;
            }
        }
        else
        {
            foreach (Image i in keyboardHintImage)
            {
                i.enabled = false;
            }

            foreach (Image i in gamepadHintImage)
            {
                i.enabled = true;
            }
        }
    }
}
