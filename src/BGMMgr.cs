using UnityEngine;

/// <summary>
/// Background music by name, from Resources/Music/, looping.
/// </summary>
public class BGMMgr : MonoSingleton<BGMMgr>
{
    public AudioSource BGMSource;

    /// <summary>
    /// Asking again for the music that plays does not restart it.
    /// </summary>
    public void PlayBGM(string name)
    {
        if (BGMSource.isPlaying && BGMSource.clip != null && BGMSource.clip.name == name)
        {
            return;
        }
        BGMSource.clip = Resources.Load<AudioClip>("Music/" + name);
        BGMSource.loop = true;
        BGMSource.Play();
    }
}
