/*
 * Computes frames per second every frame as the rounded value of 1/deltaTime, and writes the
 * latest value to the text every 0.05 s. Example: a deltaTime of 0.02 gives 50.
 */
using TMPro;
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    TextMeshProUGUI text;
    float fps;

    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
        StartCoroutine(MeasureFPS());
    }

    System.Collections.IEnumerator MeasureFPS()
    {
        while(true)
        {
            text.text = fps.ToString();
            yield return new WaitForSeconds(0.05f);
        }
    }
    void Update()
    {
        fps = Mathf.RoundToInt(1 / Time.deltaTime);
    }
}
