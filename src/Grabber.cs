/*
 * Drives one hand of the Launcher player. Each frame it looks for layer-10 walls within grabRadius
 * of the hand, remembers the wall's Rigidbody2D, and tells the player to ungrab when none is in
 * reach. TryGrab asks the player to grab using this hand and the remembered wall body. WalkGrab
 * and WalkUngrab attach and detach the hinge joint directly for walking. It also plays crawl and
 * compress animations, swaps open and closed arm sprites, and plays impact sounds scaled by
 * collision speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Grabber : MonoBehaviour
{
    [SerializeField]
    private Launcher player;
    [SerializeField]
    public GameObject hand;
    [SerializeField]
    private GameObject grabTarget;
    [SerializeField]
    private Vector2 defaultPos;
    [SerializeField]
    public HingeJoint2D grabJoint;
    [SerializeField]
    public FixedJoint2D grabFixedJoint;
    [SerializeField]
    private Sprite ArmClosed, ArmOpen;
    [SerializeField]
    private AudioClip stepClip;

    public bool grabbing = true;
    public bool collidingWithWall,tryingGrab;
    private SpriteRenderer spriteRenderer;
    private AudioSource audioSource;
    [SerializeField]
    public Collider2D collider;
    public Rigidbody2D rb;
    public float grabRadius = 1;
    
    public AnimationClip compress;
    private ParticleSystem rubbleParticleSystem;

    private Animation anim;

    [Header("Toggles")]
    [SerializeField]
    private bool setVisuals;
    [SerializeField]
    public Rigidbody2D collidingWallRB;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        audioSource = GetComponent<AudioSource>();
        if(!collider)
        {
            collider = GetComponent<Collider2D>();
        }
        anim = GetComponent<Animation>();
        rb = GetComponent<Rigidbody2D>();
        rubbleParticleSystem = GetComponentInChildren<ParticleSystem>();
    }

    void Update()
    {
        CheckWallCollisions();
        // The hand is pinned back to defaultPos in local space every frame after the wall check.
        resetPos();

        if (setVisuals)
        {
            SetVisuals();
        }
    }

    //Friction particles
    void CreateFrictionParticles()
    {
        // Particles come only while touching a wall at a speed above 10. The emission rate equals
        // the speed, for example 12 particles per second at 12 units per second; every other case
        // turns emission off.
        if(collidingWithWall)
        {
            if(rb.velocity.magnitude > 10)
            {
                Debug.Log("Emmisioning");
                ParticleSystem.EmissionModule emission = rubbleParticleSystem.emission;
                emission.rateOverTime = rb.velocity.magnitude;
                emission.enabled = true;
                return;
            }
        }
        ParticleSystem.EmissionModule offEmission = rubbleParticleSystem.emission;
        offEmission.enabled = false;
    }

    void CheckWallCollisions()
    {
        RaycastHit2D hit = CheckRaycast();
        // A wall in reach is stored for TryGrab and WalkGrab. If it is tagged "break",
        // TriggerBreak is called on every Update while it stays in reach.
        if(hit.collider != null && hit.collider.gameObject.layer == 10)//Wall Layer
        {
            collidingWallRB = hit.collider.gameObject.GetComponent<Rigidbody2D>();
            collidingWithWall = true;
            if(hit.collider.tag == "break")
            {
                hit.collider.GetComponent<BreakingBlock>().TriggerBreak();
            }
        }
        else if (hit.collider != null && hit.collider.gameObject.layer == 11)//harmful layer
        {
            collidingWithWall = true;
            if (grabbing)
            {
                player.Ungrab(this);
                Debug.Log(gameObject.name + "!no longer colliding with wall and ungrabbing");
                
            }
        }
        else if(!hit)
        {
            collidingWallRB = null;
            collidingWithWall = false;
            if(grabbing)
            {
                player.Ungrab(this);
                Debug.Log(gameObject.name + "!no longer colliding with wall and ungrabbing");
            }
        }
    }

    void ReadVelocity()
    {
        Debug.Log(name + ": " + GetComponent<Rigidbody2D>().velocity.magnitude.ToString());
        // Any movement above 0.0001 units per second while grabbing releases the grab.
        if (GetComponent<Rigidbody2D>().velocity.magnitude > .0001f)
        {
            if (grabbing)
            {
                player.Ungrab(this);
            }
        }
    }

    void SetVisuals()
    {
        // Closed and gray while gripping a wall, open and white while not gripping but the player
        // is trying to grab, closed and white otherwise.
        if(collidingWithWall && grabbing)
        {
            spriteRenderer.sprite = ArmClosed;
            spriteRenderer.color = Color.gray;
        }
        else if (!grabbing && player.tryingGrab)
        {
            spriteRenderer.sprite = ArmOpen;
            spriteRenderer.color = Color.white;
        }
        else
        {
            spriteRenderer.sprite = ArmClosed;
            spriteRenderer.color = Color.white;
        }
    }

    void resetPos()
    {
        hand.transform.localPosition = defaultPos;
    }

    IEnumerator TryGrab()
    {
        tryingGrab = true;
        // A grab happens only if this hand is not already gripping and the last wall check found a
        // body. tryingGrab goes back to false before the first yield, so it is never seen as true
        // from another frame.
        if(!grabbing && collidingWallRB != null)
        {
            Debug.Log(gameObject.name + "Succesfully grabbing");
            player.Grab(hand, collidingWallRB);
        }
        tryingGrab = false;
        yield return new WaitForEndOfFrame();
    }

    RaycastHit2D CheckRaycast()
    {
        // Mask for layer 10 only. The cast distance is 0, so it reaches no further than the circle
        // of grabRadius around the hand; the direction toward grabTarget does not extend it.
        int mask = 1 << 10;
        Debug.DrawRay(hand.transform.position, grabRadius*(grabTarget.transform.position - hand.transform.position), Color.cyan, Time.deltaTime);
        return Physics2D.CircleCast(hand.transform.position, grabRadius, grabTarget.transform.position - hand.transform.position, 0,mask);
    }

    public void Jump()
    {
        anim.enabled = true;
        anim.Play("Compress");
    }

    public void Walk(bool right)
    {
        anim.enabled = true;
        if(right)
        {
            // An Animation that has a "CrawlRight" clip uses the Crawl clips; otherwise the
            // "LeftArmCrawl" clips are played.
            if (anim.GetClip("CrawlRight"))
            {
                anim.Play("CrawlRight");
            }
            else
            {
                anim.Play("LeftArmCrawlRight");
            }
        }
        else
        {
            if (anim.GetClip("CrawlLeft"))
            {
                anim.Play("CrawlLeft");
            }
            else
            {
                anim.Play("LeftArmCrawlLeft");
            }
        }
    }

    public void StopWalking()
    {
        if(anim.GetClip("CrawlRight"))
        {
            anim.Stop("CrawlRight");
        }
        else
        {
            anim.Stop("LeftArmCrawlRight");
        }
        anim.enabled = false;
        // The scale is reset to one, since the crawl clips may have left it changed.
        transform.localScale = Vector3.one;
    }

    public void WalkGrab()
    {
        // Expects a wall in reach; with collidingWallRB null this line throws. grabbing is not set
        // to true here.
        Collider2D wall = collidingWallRB.GetComponent<Collider2D>();
        if (!grabbing)
        {
            grabJoint.connectedBody = collidingWallRB;
            // The anchor is the point on the wall's collider nearest the hand, converted into the
            // wall's local space, so the hinge attaches where the hand touches.
            grabJoint.connectedAnchor = collidingWallRB.transform.InverseTransformPoint(wall.ClosestPoint(hand.transform.position));
            grabJoint.enabled = true;
        }
    }

    public void WalkUngrab()
    {
        // Clears both the hinge and the fixed joint and zeroes their anchors, whichever one was
        // holding.
        grabJoint.enabled = false;
        grabJoint.connectedBody = null;
        grabJoint.connectedAnchor = new Vector2(0,0);
        grabFixedJoint.enabled = false;
        grabFixedJoint.connectedBody = null;
        grabFixedJoint.connectedAnchor = new Vector2(0, 0);
        grabbing = false;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(!player.walking)
        {
            // Only impacts faster than 5 make a sound, at a volume of speed divided by 30; for
            // example 15 gives 0.5.
            if (collision.relativeVelocity.magnitude > 5)
            {
                PlayStepAudio(collision.relativeVelocity.magnitude / 30);
            }
        }
    }

    public void PlayStepAudio(float vol)
    {
        audioSource.PlayOneShot(stepClip, vol);
    }
}
