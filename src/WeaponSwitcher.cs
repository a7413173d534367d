/*
 * Keeps the list of weapons the player holds and activates only the selected one. EnableThis
 * starts the list with weaponsArray[0], waits 0.2 s, then shows selectedWeapon. PickupWeapon
 * appends a weapon and switches to it. avWeapons is the growable list, and avWeaponsBuiltin is a
 * plain-array copy rebuilt after each add, which the switching code indexes. Update also cools the
 * minigun's heat and spin-up timers and reads controller buttons for cycling and reloading.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class WeaponSwitcher : MonoBehaviour
{
    public float ammo;
    public GameObject[] weaponsArray;
    public int selectedWeaponIndex;
    public bool gameInProgress;
    public OuyaController ouyaInput;
    public AudioClip equip;
    /// <summary>
    /// Edge flags: each allows one action per button press and is re-armed when the button is
    /// released.
    /// </summary>
    private bool canCycleRight = true;
    private bool canCycleLeft = true;
    private bool canReload = true;
    public WaveManagerIPad waveScript;
    public Minigun minigun;
    public Array avWeapons = new Array();
    public GameObject[] avWeaponsBuiltin;
    public int selectedWeapon;

    public virtual IEnumerator EnableThis()
    {
        avWeapons.Add(weaponsArray[0]);
        avWeaponsBuiltin = (GameObject[])avWeapons.ToBuiltin(typeof(GameObject));
        
        yield return new WaitForSeconds(0.2f);
        gameInProgress = true;
        ChangeWeapon(selectedWeapon);
    }

    public virtual void ChangeWeapon(int weaponID)
    {
        // Every weapon is deactivated and then the one at weaponID is activated. An index outside
        // the list leaves none active.
        for (int i = 0; i < avWeaponsBuiltin.Length; i++)
        {
            avWeaponsBuiltin[i].SetActiveRecursively(false);

            if (i == weaponID)
            {
                avWeaponsBuiltin[i].SetActiveRecursively(true);
            }
        }

        audio.PlayOneShot(equip);
    }

    public virtual void PickupWeapon(int id)
    {
        audio.PlayOneShot(equip);

        avWeapons.Add(weaponsArray[id]);
        // The wave manager's entry for this weapon is stored at id - 1, so id 1 marks entry 0.
        waveScript.boxRunnerWeapons[id - 1] = -1;
        avWeaponsBuiltin = (GameObject[])avWeapons.ToBuiltin(typeof(GameObject));

        // The newest pickup is last in the list, so it becomes the selected weapon.
        selectedWeapon = avWeaponsBuiltin.Length - 1;

        ChangeWeapon(selectedWeapon);
    }

    public virtual void Update()
    {
        // Heat falls by one per second. At zero it is floored, and overheated is cleared.
        minigun.curHeat = minigun.curHeat - Time.deltaTime;

        if (!(minigun.curHeat > 0))
        {
            minigun.curHeat = 0;
            minigun.overheated = false;
        }
         
        minigun.spinUpTime = minigun.spinUpTime - Time.deltaTime;

        if (!(minigun.spinUpTime >= 0))
        {
            minigun.spinUpTime = 0;
        }

        if (ouyaInput.yPressed)
        {
            if (canCycleRight)
            {
                selectedWeapon++;

                // Wraps the index: with 3 weapons, index 2 advances to 3 and wraps to 0.
                if (selectedWeapon < 0)
                {
                    selectedWeapon = avWeaponsBuiltin.Length - 1;
                }

                if (selectedWeapon > avWeaponsBuiltin.Length - 1)
                {
                    selectedWeapon = 0;
                }

                ChangeWeapon(selectedWeapon);

                canCycleRight = false;
            }
        }
        else
        {
            canCycleRight = true;
        }

        if (ouyaInput.uPressed)
        {
            if (canReload)
            {
                // BroadcastMessage reaches SendReload on components of this object and its
                // children, such as GrenadeLauncher.
                BroadcastMessage("SendReload");
                canReload = false;
            }
        }
        else
        {
            canReload = true;
        }
    }

    public virtual void Reload()
    {
        BroadcastMessage("SendReload");
    }

    /// <summary>
    /// Advances the selection like the controller path, but without edge gating, so each call moves
    /// one weapon.
    /// </summary>
    public virtual void CycleWeapons()
    {
        selectedWeapon++;

        if (selectedWeapon < 0)
        {
            selectedWeapon = avWeaponsBuiltin.Length - 1;
        }

        if (selectedWeapon > avWeaponsBuiltin.Length - 1)
        {
            selectedWeapon = 0;
        }

        ChangeWeapon(selectedWeapon);
    }

    public virtual void ShootWeapon(int reduction)
    {
    }
}
