/*
 * Swaps the button's texture to show its press state. A touch beginning on the button records its
 * finger and shows states[1]; a touch ending on it shows states[0].
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponSwitchButton : MonoBehaviour
{
    public Texture[] states;
    public WeaponSwitcher playerWeapons;
    /// <summary>
    /// Holds -1 until the first press and is not cleared on release. A later finger that reuses the
    /// same id and moves off the button also restores states[0].
    /// </summary>
    private int fingerId = -1;

    public virtual void Update()
    {
        for (int touchIndex = 0; touchIndex < Input.touchCount; touchIndex++)
        {
            if (guiTexture.HitTest(Input.GetTouch(touchIndex).position))
            {
                if (Input.GetTouch(touchIndex).phase == TouchPhase.Began)
                {
                    fingerId = Input.GetTouch(touchIndex).fingerId;
                    guiTexture.texture = states[1];
                }

                if (Input.GetTouch(touchIndex).phase == TouchPhase.Ended)
                {
                    guiTexture.texture = states[0];
                }
            }

            // The finger that pressed the button restores the idle texture when it slides off,
            // though no Ended phase happens over it.
            if (Input.GetTouch(touchIndex).phase == TouchPhase.Moved && Input.GetTouch(touchIndex).fingerId == fingerId)
            {
                if (!guiTexture.HitTest(Input.GetTouch(touchIndex).position))
                {
                    guiTexture.texture = states[0];
                }
            }
        }
    }
}
