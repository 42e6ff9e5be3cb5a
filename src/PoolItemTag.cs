using UnityEngine;

/// <summary>
/// Marks a pooled copy: recycled, it is hidden, and its pool's next fetch reuses it.
/// </summary>
public class PoolItemTag : MonoBehaviour
{
    public void RecycleMe()
    {
        this.gameObject.SetActive(false);
    }
}
