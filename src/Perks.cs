/*
 * Shows the chosen perk and streak icons at the start of a run, then fades them out. Awake turns
 * the saved selection numbers into enum values, and Start runs ShowPerks to pick the matching
 * textures. After 10 seconds ShowPerks sets fadingOut, and Update then lowers both alphas every
 * frame.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Perks : MonoBehaviour
{
	public AllPerks perks = AllPerks.Boots;

	public AllStreaks streaks = AllStreaks.None;

	public GUITexture perksGUI;

	public GUITexture streaksGUI;

	public Texture[] perksImages;

	public Texture[] streaksImages;

	private bool fadingOut;

	public virtual void Awake()
	{
		// Missing keys read as 0, which gives Generosity and Surprise; numbers outside 0 to 4 keep
		// the field defaults, Boots and None.
		int selectedPerk = PlayerPrefs.GetInt("SelectedPerk");
		int selectedStreak = PlayerPrefs.GetInt("SelectedStreak");
		if (selectedPerk == 0)
		{
			perks = AllPerks.Generosity;
		}
		if (selectedPerk == 1)
		{
			perks = AllPerks.Boots;
		}
		if (selectedPerk == 2)
		{
			perks = AllPerks.Rage;
		}
		if (selectedPerk == 3)
		{
			perks = AllPerks.Tank;
		}
		if (selectedPerk == 4)
		{
			perks = AllPerks.Suppression;
		}
		if (selectedStreak == 0)
		{
			streaks = AllStreaks.Surprise;
		}
		if (selectedStreak == 1)
		{
			streaks = AllStreaks.Warp;
		}
		if (selectedStreak == 2)
		{
			streaks = AllStreaks.Duality;
		}
		if (selectedStreak == 3)
		{
			streaks = AllStreaks.Turret;
		}
		if (selectedStreak == 4)
		{
			streaks = AllStreaks.BubbleShield;
		}
	}

	public virtual void Start()
	{
		StartCoroutine_Auto(ShowPerks());
	}

	public virtual IEnumerator ShowPerks()
	{
		// Image indices follow a different order from the saved numbers: selection 0 is
		// Generosity, which uses perksImages[2].
		if (perks == AllPerks.Boots)
		{
			perksGUI.texture = perksImages[0];
		}
		if (perks == AllPerks.Rage)
		{
			perksGUI.texture = perksImages[1];
		}
		if (perks == AllPerks.Generosity)
		{
			perksGUI.texture = perksImages[2];
		}
		if (perks == AllPerks.Tank)
		{
			perksGUI.texture = perksImages[3];
		}
		if (perks == AllPerks.Suppression)
		{
			perksGUI.texture = perksImages[4];
		}
		if (streaks == AllStreaks.Warp)
		{
			streaksGUI.texture = streaksImages[0];
		}
		if (streaks == AllStreaks.Duality)
		{
			streaksGUI.texture = streaksImages[1];
		}
		if (streaks == AllStreaks.Surprise)
		{
			streaksGUI.texture = streaksImages[2];
		}
		if (streaks == AllStreaks.BubbleShield)
		{
			streaksGUI.texture = streaksImages[3];
		}
		// The streak None matches no branch, so streaksGUI keeps its current texture.
		if (streaks == AllStreaks.Turret)
		{
			streaksGUI.texture = streaksImages[4];
		}
		yield return new WaitForSeconds(10);
		fadingOut = true;
	}

	public virtual void Update()
	{
		if (fadingOut)
		{
			Color perksColor = perksGUI.color;
			// Alpha falls by 0.1 per second, so an icon at alpha 1 takes 10 seconds to vanish and
			// one at 0.5 takes 5.
			perksColor.a -= 0.1f * Time.deltaTime;
			perksGUI.color = perksColor;
			Color streaksColor = streaksGUI.color;
			streaksColor.a -= 0.1f * Time.deltaTime;
			streaksGUI.color = streaksColor;
			// Both icons are turned off as soon as either one reaches zero.
			if (perksGUI.color.a <= 0f || streaksGUI.color.a <= 0f)
			{
				perksGUI.gameObject.active = false;
				streaksGUI.gameObject.active = false;
			}
		}
	}
}
