/*
 * Switches a block between a harmful phase and a normal phase forever. After initialWait it moves
 * to layer 11 and electricColor for electricityDur seconds, with its optional AudioSource playing.
 * It then returns to layer 10 and normalColor for electricalInterval seconds. Trigger callbacks
 * record whether a layer 8 or 9 collider is on the block; if so, the player is forced to let go
 * fully when the harmful phase begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Electrical : MonoBehaviour
{
    [SerializeField]
    private float electricalInterval = 3f, electricityDur = 1f, initialWait;
    [SerializeField]
    private Color normalColor = Color.white, electricColor = Color.yellow;
    private Launcher player;
    private SpriteRenderer sR;
    private AudioSource aS;
    private bool playerOnBlock, hasAudio;
    
    void Start()
    {
        player = FindObjectOfType<Launcher>();
        sR = GetComponent<SpriteRenderer>();
        aS = GetComponent<AudioSource>();
        if(aS)
        {
            hasAudio = true;
        }
        StartCoroutine(Electrify());
    }

    IEnumerator Electrify()
    {
        yield return new WaitForSeconds(initialWait);
        // Zeroed so that only the first cycle is delayed. Each later cycle is a fresh coroutine
        // started at the end of the previous one.
        initialWait = 0;
        gameObject.layer = 11;
        sR.color = electricColor;
        if(hasAudio)
        {
            aS.Play();
        }
        if (playerOnBlock)
        {
            player.FullUngrab();
        }
        yield return new WaitForSeconds(electricityDur);
        gameObject.layer = 10;
        sR.color = normalColor;
        if (hasAudio)
        {
            aS.Stop();
        }
        yield return new WaitForSeconds(electricalInterval);
        StartCoroutine(Electrify());
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 9 || collision.gameObject.layer == 8)
        {
            playerOnBlock = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 9 || collision.gameObject.layer == 8)
        {
            playerOnBlock = false;
        }
    }
}
