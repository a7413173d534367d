/*
 * On-screen button: each touch that begins over its GUITexture while timeScale is 1 asks
 * weaponSwitcher to cycle to the next weapon. Several touches starting on it in one frame cycle
 * several times.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponChangeButton : MonoBehaviour
{
    public WeaponSwitcher weaponSwitcher;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        for (int touchIndex = 0; touchIndex < Input.touchCount; touchIndex++)
        {
            if (Input.GetTouch(touchIndex).phase == TouchPhase.Began)
            {
                if (guiTexture.HitTest(Input.GetTouch(touchIndex).position) && Time.timeScale == 1f)
                {
                    weaponSwitcher.CycleWeapons();
                }
            }
        }
    }
}
