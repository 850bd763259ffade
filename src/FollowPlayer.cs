/*
 * Moves this object every physics step, either after the player (follow mode) or toward targetPos.
 * In follow mode speed grows with the square of the distance to the player; otherwise it grows
 * linearly with the distance to the target. lockX and lockY pin the matching axis to targetPos.
 * SetTarget sets the target and both locks together, SetFollow switches mode, and ForceUpdate runs
 * one follow step outside FixedUpdate.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    [SerializeField]
    private Launcher player;
    [SerializeField]
    private float minSpeed = 1f, lerpSpeed = 0.75f;
    private float speed, initialDistance;
    public Vector3 targetPos;

    public bool follow;
    [SerializeField]
    private bool lockX, lockY;

    void Start()
    {
        if(!player)
        {
            player = FindObjectOfType<Launcher>();
        }
    }

    private void FixedUpdate()
    {
        Follow();
        GoToTarget();
    }

    void Follow()
    {
        Vector3 screenPoint = Camera.main.WorldToViewportPoint(player.transform.position);

        if (follow)
        {
            Debug.Log("Following player. " + lockX.ToString() + " " + lockY.ToString());
            float distance = Vector2.Distance(transform.position, player.transform.position);
            // Example: 2 units from the player with minSpeed 1 gives a speed of 5 units per
            // second.
            speed = (distance * distance) + minSpeed;

            // With both axes locked the player is ignored and the object jumps straight to
            // targetPos.
            if (lockX && lockY)
            {
                transform.position = targetPos;
            }
            else if (lockX)
            {
                // X first slides to targetPos.x. Once it is exactly there, y moves toward the
                // player's y by lerpSpeed of the remaining gap each step (0.75 covers three
                // quarters), and z is taken from targetPos.
                if(transform.position.x != targetPos.x)
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetPos.x, transform.position.y, transform.position.z), speed * Time.deltaTime);
                }
                else
                {
                    Debug.Log("Following player. Starting at " + transform.position.ToString() + ". Moving toward " + player.transform.position.ToString() + " with a speed of " + speed.ToString());
                    transform.position = Vector3.Lerp(new Vector3(targetPos.x, transform.position.y, transform.position.z), new Vector3(targetPos.x, player.transform.position.y, targetPos.z), lerpSpeed);
                }
            }
            else if (lockY)
            {
                // While y is off, the object moves straight toward targetPos on all axes. Once y
                // matches, it tracks the player's x with z taken from targetPos.
                if(transform.position.y != targetPos.y)
                {
                    transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);
                }
                else
                {
                    transform.position = Vector3.MoveTowards(new Vector3(transform.position.x, targetPos.y, transform.position.z), new Vector3(player.transform.position.x, targetPos.y, targetPos.z), speed * Time.deltaTime);
                }
                
            }
            else
            {
                // Chases the player on all axes, with targetPos.z added as a depth offset.
                transform.position = Vector3.MoveTowards(transform.position, player.transform.position + new Vector3(0, 0, targetPos.z), speed * Time.deltaTime);
            }
        }
    }

    void GoToTarget()
    {
        if(transform.position != targetPos && !follow)
        {
            float distance = Vector2.Distance(transform.position, targetPos);
            // Example: 3 units from the target with minSpeed 1 gives a speed of 7 units per
            // second.
            speed = (distance * 2) + minSpeed;

            if((lockX && lockY))
            {
                transform.position = targetPos;
            }
            else if(lockX)
            {
                // The locked x is snapped to targetPos.x before stepping; the lockY branch below
                // does the same for y.
                transform.position = Vector3.MoveTowards(new Vector3(targetPos.x, transform.position.y, transform.position.z), targetPos, speed * Time.deltaTime);
            }
            else if (lockY)
            {
                transform.position = Vector3.MoveTowards(new Vector3(transform.position.x, targetPos.y, transform.position.z), targetPos, speed * Time.deltaTime);
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);
            }

        }
    }

    public void SetTarget(Vector3 newPos, bool x, bool y)
    {
        targetPos = newPos;
        lockX = x;
        lockY = y;
        initialDistance = Vector3.Distance(transform.position, targetPos);
    }

    public void SetFollow(bool f)
    {
        follow = f;
    }

    public void ForceUpdate()
    {
        Follow();
    }
}
