/*
 * Drives a particle flame stream while the G key is held and the game runs at normal speed. Each
 * such frame it calls ShootWeapon on the root WeaponSwitcher, keeps the audio playing and turns
 * emission on; releasing G stops both. Start applies perk changes to the spread once and caches
 * the switcher, so perks must be assigned before Start runs. OnEnable and OnDisable clear
 * emission, so switching to or away from this weapon starts with the flames off.
 */
using System;
using UnityEngine;

[Serializable]
public class Flamethrower : MonoBehaviour
{
    public ParticleEmitter flames;
    public AudioSource playerAudio;
    public float inaccuracy;
    public float inaccuracyIncrease;
    public float inaccuracyDecrease;

    private bool emitting;
    private Vector3 inputRotation;
    private GameObject rootGO;
    private WeaponSwitcher rootWeaponScript;
    public Perks perks;

    public virtual void Start()
    {
        // Perks are compared for equality, so at most one branch applies: Boots widens the spread
        // by inaccuracyIncrease and Suppression narrows it by inaccuracyDecrease.
        if (perks.perks == AllPerks.Boots)
        {
            inaccuracy += inaccuracyIncrease;
        }

        if (perks.perks == AllPerks.Suppression)
        {
            inaccuracy -= inaccuracyDecrease;
        }

        rootGO = transform.root.gameObject;
        // Update calls ShootWeapon through this reference every firing frame, so the hierarchy
        // root must carry a WeaponSwitcher.
        rootWeaponScript = (WeaponSwitcher)rootGO.GetComponent(typeof(WeaponSwitcher));
    }

    public virtual void OnEnable()
    {
        if (flames)
        {
            flames.emit = false;
        }

        emitting = false;
    }

    public virtual void OnDisable()
    {
        playerAudio.Stop();

        if (flames)
        {
            flames.emit = false;
        }

        emitting = false;
    }

    public virtual void Update()
    {
        // inputRotation is reset to zero every frame, so only G fires; otherwise the flames stop.
        inputRotation = Vector3.zero;

        if (inputRotation.magnitude >= 0.25f || Input.GetKey("g"))
        {
            // When timeScale is not exactly 1, holding G skips this block and also skips the else
            // branch, so audio and emission keep whatever state they had.
            if (Time.timeScale == 1)
            {
                rootWeaponScript.ShootWeapon(1);

                if (!playerAudio.isPlaying)
                {
                    playerAudio.Play();
                }

                flames.emit = true;
                emitting = true;
            }
        }
        else
        {
            playerAudio.Stop();

            flames.emit = false;
            emitting = false;
        }

        if (emitting)
        {
            // Saves the rotation before the random spread is applied. insideUnitSphere scaled by
            // inaccuracy gives each Euler axis an offset of at most inaccuracy degrees. The saved
            // value is written back at the end of the block.
            Quaternion fixedRotation = flames.transform.rotation;
            flames.transform.rotation = Quaternion.Euler(UnityEngine.Random.insideUnitSphere * inaccuracy) * flames.transform.rotation;

            Quaternion fixedX = flames.transform.rotation;
            fixedX.x = 0;
            flames.transform.rotation = fixedX;

            Quaternion fixedZ = flames.transform.rotation;
            fixedZ.z = 0;
            flames.transform.rotation = fixedZ;

            flames.transform.rotation = fixedRotation;
        }
    }
}
