/*
 * Tracks streak charges in two stages. AddPoints fills a bar, which drains by one per second while
 * a wave is in progress. Each time the bar reaches streakPointBarValue it becomes one charge
 * through AddProgress, and the bar restarts. Once charges reach limit the glow is shown, and a
 * touch beginning on the button spends limit charges on the streak chosen in perks.streaks.
 * completionGUI shows charges as progress/limit and is rewritten by Start, AddProgress and
 * ResetProgress.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class SpecialButtonOuya : MonoBehaviour
{
    public int progress;
    public float barProgress;
    public float streakPointBarValue;
    public GUITexture bar;
    public float barMax;
    public int limit;
    public GUIText completionGUI;
    public GUITexture glow;
    public OuyaController ouyaInput;
    public WaveManagerIPad waveScript;
    public Perks perks;
    public Transform hologram;
    public Player2 player;
    public Transform bubbleShield;
    public Transform turretCrate;
    public AudioClip explosionSound;

    private bool canPressA;
    private Transform curHologram;

    public virtual void Start()
    {
        // The Boo runtime concatenation produces text such as 2/5.
        completionGUI.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(progress, "/"), limit);
    }

    public virtual void AddProgress(int addition)
    {
        audio.Play();

        progress += addition;
        completionGUI.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(progress, "/"), limit);
    }

    public virtual void FillProgress()
    {
        // Adds a whole limit of charges; completionGUI is not rewritten here.
        progress += limit;
    }

    public virtual void AddPoints(int addition)
    {
        barProgress += addition;

        Color c = glow.color;
        c.a = 0.5f;
        glow.color = c;
    }

    public virtual void ResetProgress()
    {
        // Subtracts limit rather than zeroing, so extra charges carry over, e.g. 7 with limit 5
        // leaves 2.
        progress -= limit;
        completionGUI.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(progress, "/"), limit);
    }

    public virtual void Update()
    {
        // The glow alpha falls by one per second, so the 0.5 set by AddPoints fades in half a
        // second.
        float newGlow = glow.color.a - 1 * Time.deltaTime;
        Color glowColor = glow.color;
        glowColor.a = newGlow;
        glow.color = glowColor;

        // The bar drains only during a wave, and is set to 0 once it reaches or passes zero.
        if (!(barProgress <= 0))
        {
            if (waveScript.waveInProgress)
            {
                barProgress -= 1 * Time.deltaTime;
            }
        }
        else
        {
            barProgress = 0;
        }

        // The bar width is proportional to the fill, e.g. barMax 200, streakPointBarValue 10 and
        // barProgress 4 give 80 pixels.
        float pixels = barMax * (barProgress / streakPointBarValue);

        Rect insetClone = bar.pixelInset;
        insetClone.width = pixels;
        bar.pixelInset = insetClone;

        // Any overflow is discarded: a bar of 12 with threshold 10 yields one charge and restarts
        // at 0.
        if (!(barProgress < streakPointBarValue))
        {
            AddProgress(1);
            barProgress = 0;
        }

        if (progress >= limit)
        {
            glow.enabled = true;
        }
        else
        {
            glow.enabled = false;
        }

        for (int touchIndex = 0; touchIndex < Input.touchCount; touchIndex++)
        {
            if (Input.GetTouch(touchIndex).phase == TouchPhase.Began)
            {
                // canPressA starts false and is set true only by a touch that begins off the
                // button or while timeScale is not 1. So after each use, and before the first, a
                // tap elsewhere is needed before the button fires again.
                if (guiTexture.HitTest(Input.GetTouch(touchIndex).position) && Time.timeScale == 1f)
                {
                    if (progress >= limit && canPressA)
                    {
                        // Duality spawns a new hologram only when none from this button still
                        // exists.
                        if (perks.streaks == AllStreaks.Duality && !curHologram)
                        {
                            curHologram = Instantiate(hologram, player.transform.position, player.transform.rotation) as Transform;
                            player.enemyTarget = curHologram;
                            ResetProgress();
                        }

                        if (perks.streaks == AllStreaks.Warp)
                        {
                            StartCoroutine(player.Warp());
                            ResetProgress();
                        }

                        if (perks.streaks == AllStreaks.Turret)
                        {
                            // The crate is placed at height 8 above the player's x and z.
                            Instantiate(turretCrate, new Vector3(player.transform.position.x, 8, player.transform.position.z), turretCrate.rotation);
                            ResetProgress();
                        }

                        if (perks.streaks == AllStreaks.Surprise)
                        {
                            audio.PlayOneShot(explosionSound);
                            StartCoroutine(player.Grenade());
                            ResetProgress();
                        }

                        if (perks.streaks == AllStreaks.BubbleShield)
                        {
                            Instantiate(bubbleShield, player.transform.position, player.transform.rotation);
                            ResetProgress();
                        }

                        // The button is disarmed even when no streak branch matched. Since streaks
                        // is compared for equality, at most one branch runs.
                        canPressA = false;
                    }
                }
                else
                {
                    canPressA = true;
                }
            }
        }
    }
}
