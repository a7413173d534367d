/*
 * Plays a short splat. Go shows frame 0, advances frames every 0.05 s and, 2 s later, starts the
 * next wave and hides everything. At frame 3, NextFrame shows the wave text, plays the audio and,
 * for a perfect wave, awards the bonus and may heal the player.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class WaveCompleteSplat : MonoBehaviour
{
	public Texture[] frames;
	public GUIText waveCompText;
	public GUIText perfectBonusText;
	public Player2 player;
	public WaveManagerIPad waveScript;
	private int curFrame;
	private int curBonus;
	private bool curPerfect;

	public IEnumerator Go(int bonus, bool perfect){
		curFrame = 0;
		this.guiTexture.enabled=true;
		this.guiTexture.texture=frames[curFrame];
		curBonus = bonus;
		curPerfect=perfect;
		// Ticks at 0.05, 0.1 and 0.15 s reach index 3, where NextFrame cancels itself, so frames
		// needs at least four entries.
		InvokeRepeating("NextFrame",0.05f,0.05f);
		// WaitForSeconds uses scaled time, so a timeScale of 0 delays the next wave.
		yield return new WaitForSeconds (2);
		StartCoroutine(waveScript.NewWave());
		Reset();
	}
	
	public void Reset ()
	{
		waveCompText.enabled=false;
		this.guiTexture.enabled=false;
		perfectBonusText.enabled=false;
	}
	
	public void NextFrame ()
	{
		curFrame++;
		this.guiTexture.texture=frames[curFrame];
		if(curFrame>=3)
		{
			waveCompText.enabled=true;
			this.audio.Play ();
			CancelInvoke("NextFrame");
			curFrame=3;
			if(curPerfect)
			{
				perfectBonusText.enabled=true;
				player.SendGunXP(curBonus);
				// The heal cap depends on fiveHearts: below 5 HP with it and below 4 without. At
				// or above the cap, only the bonus text is shown.
				if(player.fiveHearts)
				{
					if(player.hp<5)
					{
						perfectBonusText.text = "PERFECT WAVE BONUS: "+curBonus+"\n+1 HP!";
						player.Heal();
					}
					else
						perfectBonusText.text = "PERFECT WAVE BONUS: "+curBonus;
				}
				else
				{
					if(player.hp<4)
					{
						perfectBonusText.text = "PERFECT WAVE BONUS: "+curBonus+"\n+1 HP!";
						player.Heal();
					}
					else
						perfectBonusText.text = "PERFECT WAVE BONUS: "+curBonus;
				}
				player.points = player.points + curBonus;
			}
			else
			{
				perfectBonusText.enabled=false;
				perfectBonusText.text = String.Empty;
			}
		}
	}
}
