using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Types its sentences one after another, a character every typeSpeed, holds each finished sentence
/// for waitTime, then clears the text and hides the canvas. Started by EventTrigger.
/// </summary>
public class DialogueManager : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI DisplayText;
    [SerializeField]
    private GameObject TextCanvas;
    [SerializeField]
    private string[] sentences;
    [SerializeField]
    private float waitTime = 2;

    /// <summary>
    /// Set by GameStatus from the text speed setting.
    /// </summary>
    private float typeSpeed;

    public void StartDialogue()
    {
        StartCoroutine(Type());
    }

    IEnumerator Type()
    {
        TextCanvas.SetActive(true);
        foreach (string sentence in sentences)
        {
            DisplayText.text = "";
            foreach (char c in sentence.ToCharArray())
            {
                DisplayText.text += c;
                yield return new WaitForSeconds(typeSpeed);
            }
            yield return new WaitForSeconds(waitTime);
        }
        DisplayText.text = "";
        TextCanvas.SetActive(false);
    }

    public void SetTypeSpeed(float s)
    {
        typeSpeed = s;
    }
}
