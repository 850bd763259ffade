/*
 * Makes this block invisible while the Launcher's position is on or inside its collider. In that
 * case ClosestPoint returns the position itself, the distance is 0 and alpha is set to 0.
 * Otherwise alpha goes back to 1 and the sprite's RGB is kept.
 */
using UnityEngine;

public class FakeBlock : MonoBehaviour
{
    private SpriteRenderer renderer;
    private Launcher launcher;
    Collider2D collider;

    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
        launcher = FindObjectOfType<Launcher>();
        collider = GetComponent<Collider2D>();
    }

    void Update()
    {
        if(Vector2.Distance(launcher.transform.position, collider.ClosestPoint(launcher.transform.position)) != 0)
        {
            renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, 1);
        }
        else
        {
            renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, 0);
        }
    }
}
