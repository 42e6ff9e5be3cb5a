public static class GameSoundFXPlayer
{
    /// <summary>
    /// Plays a named sound of the lib: a one-shot over whatever plays, else in place of it.
    /// </summary>
    public static void PlaySoundFX(SoundFXLib lib, string name, bool oneShot)
    {
        if (oneShot)
        {
            lib.PlaySoundFX(name);
        }
        else
        {
            lib.FXSource.clip = lib.GetClip(name);
            lib.FXSource.Play();
        }
    }
}
