using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Effects by name, from Resources/FX/, pooled: a recycled copy is reused by the next fetch.
/// </summary>
public class ParticleFXLib : MonoBehaviour
{
    /// <summary>
    /// How long an effect plays before it is recycled, when asked to be.
    /// </summary>
    public float EffectDuration = 1f;
    protected Dictionary<string, List<PoolItemTag>> pools = new Dictionary<string, List<PoolItemTag>>();

    public GameObject FetchAndPlay(string name, Transform parent, Vector3 position, bool autoRecycle)
    {
        if (!pools.ContainsKey(name))
        {
            pools[name] = new List<PoolItemTag>();
        }
        PoolItemTag item = pools[name].Find(p => p != null && p.gameObject.activeSelf == false);
        if (item == null)
        {
            item = Instantiate(Resources.Load<GameObject>("FX/" + name), parent).AddComponent<PoolItemTag>();
            pools[name].Add(item);
        }
        item.transform.position = position;
        item.gameObject.SetActive(true);
        if (autoRecycle)
        {
            item.Invoke("RecycleMe", EffectDuration);
        }
        return item.gameObject;
    }
}
