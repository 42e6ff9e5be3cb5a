using UnityEngine;

public class SpriteAnim : MonoBehaviour
{
    /// <summary>
    /// Plays that state on the Animator beside this.
    /// </summary>
    public void PlayAnimByName(string name)
    {
        this.GetComponent<Animator>().Play(name);
    }
}
