/// <summary>
/// The MadMan's bullet: alcohol and shoes do not stop it, and a death by it is a backstab.
/// </summary>
public class BulletMadMan : Bullet
{
}
