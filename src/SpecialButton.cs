/*
 * Touch button for a charged special ability chosen by perks.streaks. AddProgress accumulates
 * progress and shows it as the button's alpha, reaching 0.5 when progress reaches limit;
 * FillProgress sets full alpha. Update responds only when the alpha is at least 0.5 and progress
 * has reached limit. A touch beginning on the button then shows the pressed texture, and a touch
 * ending on it resets progress and triggers the streak on player. states needs at least three
 * textures.
 */
using System;
using UnityEngine;

[Serializable]
public class SpecialButton : MonoBehaviour
{
    public bool usingTierTwoPerk;
    public float progress;
    public float progressPercentage;
    public float limit;
    public Texture[] states;
    public Perks perks;
    public Transform hologram;
    public Player2 player;
    public GameObject turretAI;

    public virtual void AddProgress(float addition)
    {
        progress += addition;
        // The alpha is the clamped fraction halved, e.g. progress 30 with limit 60 gives 0.25. A
        // full charge gives exactly 0.5, which passes Update's gate.
        progressPercentage = Mathf.Clamp01(progress / limit) / 2;

        Color c = guiTexture.color;
        c.a = progressPercentage;
        guiTexture.color = c;
    }

    public virtual void FillProgress()
    {
        progress = limit;

        Color c = guiTexture.color;
        c.a = 1f;
        guiTexture.color = c;
    }

    public virtual void ResetProgress()
    {
        progress = 0;
        progressPercentage = Mathf.Clamp01(progress / limit) / 2;

        Color c = guiTexture.color;
        c.a = 0;
        guiTexture.color = c;
    }

    public virtual void Update()
    {
        // Both checks must pass: the alpha set by the progress methods and the raw progress count.
        if (!(guiTexture.color.a < 0.5f))
        {
            if (!(progress < limit))
            {
                int touchIndex = 0;

                for (; touchIndex < Input.touchCount; touchIndex++)
                {
                    if (guiTexture.HitTest(Input.GetTouch(touchIndex).position))
                    {
                        if (Input.GetTouch(touchIndex).phase == TouchPhase.Began)
                        {
                            guiTexture.texture = states[2];
                        }

                        if (Input.GetTouch(touchIndex).phase == TouchPhase.Ended)
                        {
                            guiTexture.texture = states[0];

                            // Resetting drops the alpha to 0, so Update ignores the button until
                            // progress refills.
                            ResetProgress();

                            if (perks.streaks == AllStreaks.Duality)
                            {
                                // Duality spawns a hologram at the player's pose and makes it the
                                // player's enemy target.
                                Transform newTarget = Instantiate(hologram, player.transform.position, player.transform.rotation) as Transform;
                                player.enemyTarget = newTarget;
                            }

                            if (perks.streaks == AllStreaks.Warp)
                            {
                                StartCoroutine(player.Warp());
                            }

                            if (perks.streaks == AllStreaks.Turret)
                            {
                                // Turret activates the existing turretAI object and moves it to
                                // the player's position.
                                turretAI.SetActiveRecursively(true);
                                turretAI.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z);
                            }

                            if (perks.streaks == AllStreaks.Surprise)
                            {
                                StartCoroutine(player.Grenade());
                            }
                        }
                    }
                    else
                    {
                        // Touches elsewhere on the screen show the ready texture.
                        if (!(progress < limit))
                        {
                            guiTexture.texture = states[1];
                        }
                    }
                }
            }
        }
    }
}
