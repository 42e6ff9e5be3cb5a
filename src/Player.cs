/*
 * The player creature hops between linked stage stand positions, fires a single bullet that
 * refills over time, saves a patient it overlaps and takes bullet damage followed by brief
 * invulnerability. Awake reads saved session items to raise HPMax, swap in a one-use gun and arm a
 * one-use land-bullet guard before base Awake runs. Gesture input calls the DoAction methods,
 * which act only while State is Standing. Update drives every timed recovery: invulnerability
 * after a hit, alcohol immunity with its warning blink, and the bullet refill bar. Timers use -1
 * for inactive, and nextFillOKAt uses 99999 for no refill started.
 */
using UnityEngine;
using DG.Tweening;

public class Player : Creature
{
    /// <summary>
    /// Seconds for a left or right hop; up and down hops take 1.3 times this, so 0.2 gives 0.26 s.
    /// </summary>
    public float JumpDuration = 0.2f;
    public float BulletFillTime = 6f;
    /// <summary>
    /// Holds 0 or 1: a shot takes the bullet, and Update gives it back only when it is 0 and the
    /// refill time has passed.
    /// </summary>
    protected int bulletAmt;
    /// <summary>
    /// With the 99999 start value Update neither grants a bullet nor fills the bar, so the player
    /// cannot shoot until StartFillBullet is first called.
    /// </summary>
    protected float nextFillOKAt = 99999f;
    public SRHPBar BulletFillBar;
    public float ImmortalDuration = 1f;
    /// <summary>
    /// End time of the invulnerability after a hit; any value &lt;= 0 means inactive, and
    /// OnTriggerEnter2D skips damage while it is positive.
    /// </summary>
    protected float immortalEndAt = -1f;
    protected float alcoholEndAt = -1f;
    public float AlcoholDuration = 5f;
    protected float bigShotEndAt = -1f;
    public float BigShotDuration = 5f;
    public Gun LightGun;
    public Gun HeavyGun;
    public Gun ShuanghuanglianGun;
    public Gun UsingGun;
    /// <summary>
    /// Gun chosen in Awake after the item swap; a heavy shot falls back to it.
    /// </summary>
    protected Gun initUsingGun;

    public enum EState
    {
        Standing = 0,
        Moving = 1,
        Shooting = 2
    }

    public EState State;
    public StageStandPosition StandingPos;
    public float NextFillOKAt { get { return nextFillOKAt; } }

    protected Tweener immortalFadeTweener;

    protected Patient currentPatient;
    protected bool hasResurrected = false;
    protected Bullet deadByBullet;
    /// <summary>
    /// Set from the shoes item; it absorbs the first Land bullet and is then cleared.
    /// </summary>
    protected bool canProtectLandBullet = false;
    /// <summary>
    /// Counted so that the notice in Shoot shows only on the second shot.
    /// </summary>
    protected int shootCnt;

    public bool HasResurrected { get { return hasResurrected; } }

    public void SetInitPosition(StageStandPosition startPos)
    {
        this.StandingPos = startPos;
        this.State = EState.Standing;

        this.RGDBody.position = startPos.transform.position;
    }

    protected override void Awake()
    {
        // check any states
        GameSaveData.SessionData sessionData = GameSaveData.GetSavedSessionData();
        // Each item stacks one extra HP, and levels up to 2 grant the first one even without the
        // mask; mask plus goggle gives HPMax + 2.
        if (sessionData.HasMask || GamePlayCtrl.Instance.LastLevelPlay <= 2)
        {
            this.HPMax++;
        }
        if (sessionData.HasGoggle)
        {
            this.HPMax++;
        }
        if (sessionData.HasProtectiveSuit)
        {
            this.HPMax++;
        }
        // double fire: from item
        if (sessionData.HasShuanghuanglian)
        {
            UsingGun = ShuanghuanglianGun;

            // one-time item: consume it
            sessionData.HasShuanghuanglian = false;
            // Saved right away, so the item gun lasts only for this fight even if the session is
            // reloaded.
            GameSaveData.SaveSessionData(sessionData);
        }
        // protect bullets that bullets dropping on feet
        if (sessionData.HasShoes)
        {
            canProtectLandBullet = true;
            // NOT clear this item data here, it will be done after game fight finalize
        }

        // keep startup state
        this.initUsingGun = UsingGun;

        // The bar counts hundredths of a second: BulletFillTime 6 gives HPMax 600, and Update sets
        // the current value from the remaining time.
        this.BulletFillBar.Init((int)(BulletFillTime * 100), 0);
        this.BulletFillBar.SetHPCurrent(0);
        this.BulletFillBar.gameObject.SetActive(false);

        // call the extender, we finish our's after
        base.Awake();
    }

    public void StartFillBullet()
    {
        // Restarts the countdown from now; Update fills the bar and grants the bullet when it runs
        // out.
        this.nextFillOKAt = Time.time + BulletFillTime;
        this.BulletFillBar.gameObject.SetActive(true);
    }

    public void DoActionStand()
    {
        State = EState.Standing;
        SAnim.PlayAnimByName("Stand");
    }

    public void DoActionShoot()
    {
        // Moving and Shooting ignore input; State returns to Standing only through DoActionStand.
        if (State != EState.Standing)
        {
            return;
        }

        // A patient lying in range takes priority over shooting, and saving uses no bullet.
        if (this.currentPatient != null && this.currentPatient.State == Patient.EState.LayDown)
        {
            // save
            SAnim.PlayAnimByName("Save");
            State = EState.Shooting;
            return;
        }

        // Needs both a finished refill and a bullet; the shot spends the bullet and restarts the
        // refill, so the next shot waits a full BulletFillTime.
        if (nextFillOKAt <= Time.time && bulletAmt > 0)
        {
            // shoot actions
            SAnim.PlayAnimByName("Attack");
            State = EState.Shooting;
            bulletAmt--;

            StartFillBullet();
        }
    }

    public void Save()
    {
        if (this.currentPatient != null)
        {
            this.currentPatient.DoSaveAction();
        }
    }

    public void Shoot()
    {
        UsingGun.TriggerFireEffect();
        GamePlayCtrl.Instance.SoundFXLib.PlaySoundFX("Player.PlayerShoot");

        // if it's a heavy shot, back to use normal gun after shoot
        if (UsingGun == HeavyGun)
        {
            // The heavy gun lasts one shot and then falls back to the gun from Awake.
            UsingGun = initUsingGun;
        }
        shootCnt++;
        // Matches only on exactly the second shot, and only when Awake picked the item gun, so the
        // notice shows once per fight.
        if (initUsingGun == ShuanghuanglianGun && shootCnt == 2)
        {
            UIGameCanvas.Instance.PanelGamePlay.TxtBeiKengLe.gameObject.SetActive(true);
        }
    }

    public void DoActionMoveLeft()
    {
        if (State != EState.Standing)
        {
            return;
        }

        // With no link in that direction, nothing happens and State stays Standing.
        if (StandingPos.LinkLeft != null)
        {
            SAnim.PlayAnimByName("Move");
            GamePlayCtrl.Instance.SoundFXLib.PlaySoundFX("Player.PlayerJump");

            State = EState.Moving;
            // StandingPos changes only when the tween completes, so during the hop it still points
            // at the start position and further moves are blocked by the Moving state.
            this.RGDBody.DOMove(StandingPos.LinkLeft.transform.position, JumpDuration).OnComplete(() =>
            {
                // AT LAST, resume standing
                DoActionStand();
                StandingPos = StandingPos.LinkLeft;
            });
        }
    }

    public void DoActionMoveRight()
    {
        if (State != EState.Standing)
        {
            return;
        }

        if (StandingPos.LinkRight != null)
        {
            SAnim.PlayAnimByName("Move");
            GamePlayCtrl.Instance.SoundFXLib.PlaySoundFX("Player.PlayerJump");

            State = EState.Moving;
            this.RGDBody.DOMove(StandingPos.LinkRight.transform.position, JumpDuration).OnComplete(() =>
            {
                // AT LAST, resume standing
                DoActionStand();
                StandingPos = StandingPos.LinkRight;
            });
        }
    }

    public void DoActionMoveUp()
    {
        if (State != EState.Standing)
        {
            return;
        }

        if (StandingPos.LinkUp != null)
        {
            SAnim.PlayAnimByName("Move");
            GamePlayCtrl.Instance.SoundFXLib.PlaySoundFX("Player.PlayerJump");

            State = EState.Moving;
            // Vertical hops last 1.3 times longer than horizontal ones.
            this.RGDBody.DOMove(StandingPos.LinkUp.transform.position, JumpDuration * 1.3f).OnComplete(() =>
            {
                // AT LAST, resume standing
                DoActionStand();
                StandingPos = StandingPos.LinkUp;
            });
        }
    }

    public void DoActionMoveDown()
    {
        if (State != EState.Standing)
        {
            return;
        }

        if (StandingPos.LinkDown != null)
        {
            SAnim.PlayAnimByName("Move");
            GamePlayCtrl.Instance.SoundFXLib.PlaySoundFX("Player.PlayerJump");

            State = EState.Moving;
            this.RGDBody.DOMove(StandingPos.LinkDown.transform.position, JumpDuration * 1.3f).OnComplete(() =>
            {
                // AT LAST, resume standing
                DoActionStand();
                StandingPos = StandingPos.LinkDown;
            });
        }
    }

    public void DoActionLayDown()
    {
        SAnim.PlayAnimByName("LayDown");
        GamePlayCtrl.Instance.SoundFXLib.PlaySoundFX("Player.PlayerLayDown");
        // Stops stage input so no further actions arrive after the player lies down.
        GamePlayCtrl.Instance.FTStage.StopInputCtrl();
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        Bullet bu = collision.GetComponent<Bullet>();
        // Skips bullets whose Idx is already in this creature's hit record.
        if (bu != null && bu.CanDamage && this.BulletHitRec.HasExist(bu.Idx) == false)
        {
            // prevemt the immortal-bullet kill me
            if (this.immortalEndAt <= 0f)
            {
                HitByBullet(bu);
            }

            bu.OnHitSomething();
        }

        // the patient to save
        Patient pa = collision.GetComponent<Patient>();
        if (pa != null)
        {
            // Holds only the most recently entered patient.
            currentPatient = pa;
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        // the patient to save
        Patient pa = collision.GetComponent<Patient>();
        if (pa != null)
        {
            // Any patient leaving clears the reference, even if another patient still overlaps.
            currentPatient = null;
        }
    }

    public override void ReduceHP(int reduce = 1)
    {
        // Adds the hit sound, plus vibration on mobile when the saved app config enables it.
        base.ReduceHP(reduce);

        GamePlayCtrl.Instance.SoundFXLib.PlaySoundFX("Player.PlayerOnHit");
        if (GameAppCtrl.IsMobile && GameSaveData.GetSavedAppConfData().DeviceVibration)
        {
            Handheld.Vibrate();
        }
    }

    public void HitByBullet(Bullet bu)
    {
        // make back to normal scale
        base.SR.transform.localScale = Vector3.one;
        this.SR.transform.DOPunchScale(-1f * new Vector3(0.1f, 0.1f, 0.1f), 0.1f, 10);

        if (bu.GetAtt() >= HPCurr) // 杀死我了，不仅仅是<,如果子弹=HP，也是
        {
            // Die reads this to choose the game-over cause.
            this.deadByBullet = bu;
        }

        if (bu is BulletMadMan)
        {
            // MadMan ignore the protection of item protective suit
            ReduceHP(bu.GetAtt());
            UIGameCanvas.Instance.PanelGamePlay.RefreshPlayerHPBar();
        }
        else if (IsAlcoholImmortal() == false)
        {
            // special: has shoes, only get this option once, but need save
            if (bu.PosType == Bullet.EPosType.Land && this.canProtectLandBullet)
            {
                // do not consider one by one reduce at the same time, only consider one time, so not use a counter
                this.canProtectLandBullet = false;

                GameSaveData.SessionData sessionData = GameSaveData.GetSavedSessionData();
                sessionData.HasShoes = false;
                GameSaveData.SaveSessionData(sessionData);
                UIGameCanvas.Instance.PanelGamePlay.RefreshItems();
            }
            else
            {
                ReduceHP(bu.GetAtt());
                UIGameCanvas.Instance.PanelGamePlay.RefreshPlayerHPBar();
            }
        }

        // Invulnerability starts only if the player survived and is not already under alcohol
        // immunity; the fade loops until Update kills it.
        if (HasDead() == false && IsAlcoholImmortal() == false)
        {
            // show a immortal feel, just not deal damage
            immortalEndAt = Time.time + ImmortalDuration;
            immortalFadeTweener = this.SR.DOFade(0.3f, 0.2f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    public override void Die()
    {
        if (deadByBullet != null && deadByBullet is BulletMadMan)
        {
            // A killing MadMan bullet gives the Backstab ending; every other death, including one
            // with no recorded bullet, gives Infection.
            UIGameCanvas.Instance.PanelGameOver.ShowGameEnd(UIPanelGameOver.EDeadBy.Backstab);
        }
        else
        {
            UIGameCanvas.Instance.PanelGameOver.ShowGameEnd(UIPanelGameOver.EDeadBy.Infection);
        }

        GamePlayCtrl.Instance.EndFight();
    }

    protected Tweener alcoholEndTipTweener;
    public SpriteRenderer AlcoholSR;

    public void StartAlcoholImmortal()
    {
        // Calling again during the effect restarts the full duration, cancels the warning blink
        // and restores full alpha.
        alcoholEndAt = Time.time + AlcoholDuration;
        if (alcoholEndTipTweener != null)
        {
            alcoholEndTipTweener.Kill();
            alcoholEndTipTweener = null;
        }

        AlcoholSR.gameObject.SetActive(true);
        AlcoholSR.color = new Color(AlcoholSR.color.r, AlcoholSR.color.g, AlcoholSR.color.b, 1f);
    }

    public bool IsAlcoholImmortal()
    {
        // Immunity lasts while AlcoholSR is active, which Update turns off once alcoholEndAt
        // passes.
        return AlcoholSR.gameObject.activeInHierarchy;
    }

    public void StartBigShot()
    {
        // The heavy gun stays until the next Shoot switches back.
        UsingGun = HeavyGun;
    }

    protected override void Update()
    {
        base.Update();

        // for state recovery
        if (immortalEndAt > 0f && immortalEndAt <= Time.time)
        {
            immortalEndAt = -1f;
            // Stops the hit fade loop and sets the sprite back to opaque white.
            immortalFadeTweener.Kill();
            SR.color = Color.white;
        }
        // for state recovery
        if (alcoholEndAt > 0f)
        {
            if (alcoholEndAt <= Time.time)
            {
                alcoholEndAt = -1f;
                if (alcoholEndTipTweener != null)
                {
                    alcoholEndTipTweener.Kill();
                    alcoholEndTipTweener = null;
                }

                AlcoholSR.gameObject.SetActive(false);
            }
            else if (alcoholEndAt <= Time.time + 2f)
            {
                if (alcoholEndTipTweener == null)
                {
                    alcoholEndTipTweener = this.AlcoholSR.DOFade(0.1f, 0.1f).SetLoops(-1, LoopType.Yoyo);
                }
            }
        }
        if (bigShotEndAt > 0f && bigShotEndAt <= Time.time)
        {
            bigShotEndAt = -1f;
            UsingGun = initUsingGun;
        }

        if (nextFillOKAt <= Time.time)
        {
            // Grants a bullet only when empty, then shows a full bar and hides it.
            if (bulletAmt == 0)
            {
                bulletAmt = 1;
                this.BulletFillBar.SetHPCurrent(this.BulletFillBar.HPMax);
                this.BulletFillBar.gameObject.SetActive(false);
            }
        }
        else if (nextFillOKAt < 99999)
        {
            // The bar shows HPMax minus the remaining hundredths: HPMax 600 with 1.5 s left gives
            // 450.
            float dt = nextFillOKAt - Time.time;
            this.BulletFillBar.SetHPCurrent(this.BulletFillBar.HPMax - (int)(dt * 100));
        }
    }
}
