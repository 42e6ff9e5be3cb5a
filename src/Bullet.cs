using UnityEngine;

/// <summary>
/// Flies along Direction; spent by its first hit, or after LifeTime.
/// </summary>
public class Bullet : MonoBehaviour
{
    public enum EPosType
    {
        Air = 0,
        /// <summary>
        /// At the feet.
        /// </summary>
        Land = 1
    }

    public EPosType PosType;
    public int Att = 1;
    public float Speed = 8f;
    public float LifeTime = 3f;
    public Vector3 Direction;
    protected bool spent;
    static private int _lastIdx;

    public int Idx { get; private set; }

    /// <summary>
    /// False once spent, or when no fight runs.
    /// </summary>
    public bool CanDamage
    {
        get { return !spent && GamePlayCtrl.Instance.IsGamePlaying; }
    }

    protected void Awake()
    {
        this.Idx = ++_lastIdx;
        Invoke("OnHitSomething", LifeTime);
    }

    protected void Update()
    {
        this.transform.position += Direction * (Speed * Time.deltaTime);
    }

    public int GetAtt()
    {
        return this.Att;
    }

    public void OnHitSomething()
    {
        this.spent = true;
        Destroy(this.gameObject);
    }
}
