using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ids of the items that the player holds.
/// </summary>
public class InventoryManager : MonoBehaviour
{
    [SerializeField]
    private List<int> items = new List<int>();

    public bool ContainsItem(int id)
    {
        return items.Contains(id);
    }
}
