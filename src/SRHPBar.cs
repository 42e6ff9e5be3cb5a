/*
 * A sprite bar that shows HPCurrent out of HPMax by setting the width of the BarVal sprite. Init
 * measures the bar from the background or the value sprite and sets both values, and SetHPCurrent
 * resizes the bar later. DestroyMe returns the bar to its pool when it has a PoolItemTag and
 * destroys it otherwise.
 */
using UnityEngine;

public class SRHPBar : MonoBehaviour
{
    // for pivot cal
    protected float HPBarWidth = 1.5f;
    protected float HPBarHeight = 0.3f;
    public SpriteRenderer BarVal;
    public SpriteRenderer BarBG;

    protected int animCurrentHP;
    protected int barAnimDirection = 1;
    public int HPMax = 0;
    public int HPCurrent = 0;
    public bool UseBGSize = true; // mainly for overlap BarVal at topleft variant

    protected Vector3 initLocalPos;

    public void Init(int maxHP, int currentHP)
    {
        if (UseBGSize)
        {
            HPBarWidth = BarBG.bounds.size.x;
            HPBarHeight = BarBG.bounds.size.y;

            // Moves BarVal half the background width left of the background's center, which is its
            // left edge.
            this.BarVal.transform.position = this.BarBG.transform.position - new Vector3(HPBarWidth / 2f, 0, 0);
        }
        else
        {
            HPBarWidth = BarVal.bounds.size.x;
            HPBarHeight = BarVal.bounds.size.y;
        }


        HPMax = maxHP;
        HPCurrent = currentHP;

        this.animCurrentHP = HPCurrent;

        float ratio = (float)animCurrentHP / HPMax;
        // Width scales with the ratio: 300 of 600 on a 1.5 wide bar gives 0.75.
        BarVal.size = new Vector2(HPBarWidth * ratio, HPBarHeight);
    }

    public void SetHPCurrent(int hpCurr)
    {
        if (hpCurr > HPCurrent)
        {
            this.barAnimDirection = 1;
        }
        else
        {
            barAnimDirection = -1;
        }
        HPCurrent = hpCurr;

        float ratio = (float)HPCurrent / HPMax;
        // Values are not clamped, so hpCurr above HPMax draws past the bar's full width.
        this.BarVal.size = new Vector2(HPBarWidth * ratio, HPBarHeight);
    }

    public void DestroyMe()
    {
        PoolItemTag poolTag = this.GetComponent<PoolItemTag>();
        if (poolTag != null)
        {
            // A pooled bar is recycled rather than destroyed, so it can be fetched and reused.
            poolTag.RecycleMe();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
