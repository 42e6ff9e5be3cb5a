/// <summary>
/// The owner that an NTFShieldThing tells of each hit.
/// </summary>
public interface IShieldNTF
{
    void OnShieldOnHitDo();
}
