using System;
using UnityEngine;

/// <summary>
/// Visual pressed state only. This shows states[1] while the button is held and states[0]
/// otherwise.
/// </summary>
[Serializable]
public class WeaponSwitchButton : MonoBehaviour
{
    public Texture[] states;
    public WeaponSwitcher playerWeapons;

    public virtual void Update()
    {
        for (int touchIndex = 0; touchIndex < Input.touchCount; touchIndex++)
        {
            if (guiTexture.HitTest(Input.GetTouch(touchIndex).position))
            {
                if (Input.GetTouch(touchIndex).phase == TouchPhase.Began)
                {
                    guiTexture.texture = states[1];
                }

                if (Input.GetTouch(touchIndex).phase == TouchPhase.Ended)
                {
                    guiTexture.texture = states[0];
                }
            }

            // A finger that slides off the button restores the idle texture even though no Ended
            // phase happens over it.
            if (Input.GetTouch(touchIndex).phase == TouchPhase.Moved)
            {
                if (!guiTexture.HitTest(Input.GetTouch(touchIndex).position))
                {
                    guiTexture.texture = states[0];
                }
            }
        }
    }
}
