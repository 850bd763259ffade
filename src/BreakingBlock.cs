using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A wall tagged "break": the first touch starts it breaking, and breakTime later it is gone. Later
/// touches change nothing.
/// </summary>
public class BreakingBlock : MonoBehaviour
{
    [SerializeField]
    private float breakTime = 1f;
    private bool breaking;

    public void TriggerBreak()
    {
        if (!breaking)
        {
            breaking = true;
            StartCoroutine(Break());
        }
    }

    IEnumerator Break()
    {
        yield return new WaitForSeconds(breakTime);
        gameObject.SetActive(false);
    }
}
