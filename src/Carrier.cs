using UnityEngine;

/// <summary>
/// Something the player can interact with once; one that GameStatus records as interacted with is
/// taken out of the scene when the save is loaded.
/// </summary>
public class Carrier : MonoBehaviour
{
    [SerializeField]
    private int id;

    public void SetInted()
    {
        if (FindObjectOfType<GameStatus>().GetCInted(id))
        {
            gameObject.SetActive(false);
        }
    }
}
