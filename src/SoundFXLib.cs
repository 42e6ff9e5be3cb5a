using UnityEngine;

/// <summary>
/// Sound effects by name, from Resources/SoundFX/.
/// </summary>
public class SoundFXLib : MonoBehaviour
{
    public AudioSource FXSource;

    public AudioClip GetClip(string name)
    {
        return Resources.Load<AudioClip>("SoundFX/" + name);
    }

    /// <summary>
    /// Plays over whatever plays.
    /// </summary>
    public void PlaySoundFX(string name)
    {
        FXSource.PlayOneShot(GetClip(name));
    }
}
