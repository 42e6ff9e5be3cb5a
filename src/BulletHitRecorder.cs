using System.Collections.Generic;

/// <summary>
/// The bullets that hit one thing, so a bullet's repeated triggers count once.
/// </summary>
public class BulletHitRecorder
{
    protected HashSet<int> hitIdxs = new HashSet<int>();

    /// <summary>
    /// Whether this bullet was seen before; it is remembered from now on.
    /// </summary>
    public bool HasExist(int idx)
    {
        return !hitIdxs.Add(idx);
    }
}
