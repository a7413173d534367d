/*
 * Tracks a combo whose timer is a strip of pie images. Increase refills comboLife to the last
 * image, adds one to multiplier and restarts a one-second repeating Drain, which steps comboLife
 * down to 0. Update slides the texture into view while comboLife is above zero and away when it is
 * zero. At zero, Kill sends the final multiplier to coolExit once and resets it. comboPoints holds
 * the points gained since the combo started.
 */
using UnityEngine;
using System;

[Serializable]
public class ComboWithTimer : MonoBehaviour {
	
	public int comboLife = 0;
	public Texture[] pieImages;
	public GUIText multiplierText;
	public GameObject coolExit;
	public int multiplier;
	private bool messageSent = true;
	private int lastCombo;
	public Player2 points;
	public int comboPoints;
	public int comboOverallStartPoints;
	public SpecialButton specialButton;
	public NoticeQueue noticeQueue;
	public Notice streakImage;

	// Use this for initialization
	virtual public void Start () {
		comboLife = 0;
	}

	virtual public void Increase (){
		
		// With 5 pie images, comboLife becomes 4, so with no further hits Drain reaches 0 after
		// about 4 seconds.
		comboLife = pieImages.Length - 1;
		multiplier += 1;
		
		// The equality check means this fires only on the 50th hit, because multiplier returns to
		// 0 only in Kill.
		if (multiplier == 50){
			noticeQueue.AddToQueue(streakImage);
			specialButton.FillProgress();
		}
		// Cancelling first keeps repeated hits from stacking several Drain schedules.
		CancelInvoke();
		InvokeRepeating("Drain", 1, 1);
		guiTexture.texture = pieImages[comboLife];
		
		
		
	}
	
	virtual public void Drain (){
		// The guard stops at 0, keeping the array index in range even though Drain keeps being
		// invoked.
		if (comboLife > 0){
			comboLife -= 1;
		guiTexture.texture = pieImages[comboLife];
		}
	}
	
	virtual public void Kill (){
		// messageSent starts true, so Kill does nothing until Update has seen a live combo and
		// cleared it.
		if (messageSent == false){
	lastCombo = multiplier;

	// pass last combo score as a parameter through a message to begin the sequence
	
	coolExit.SendMessage("BeginSequence", lastCombo);
	multiplierText.text = "";
	multiplier = 0;
	messageSent = true;
	
	
	
		}
		
	}
	
	virtual public void Update (){
		if (comboLife < 1){
			// While no combo is running, the baseline follows the current points so comboPoints
			// stays 0. Once a combo starts, the baseline freezes.
			comboOverallStartPoints = points.points;
		}
		
		
		if (comboLife > 0){
			
			messageSent = false;
			// Lerp with 10 * deltaTime covers a fraction of the remaining distance each frame,
			// easing the texture toward y 313.
			var newY = Mathf.Lerp(guiTexture.pixelInset.y, 313, 10 * Time.deltaTime);
			var inset = guiTexture.pixelInset;
			inset.y = newY;
			guiTexture.pixelInset = inset;
		}
		else
		{
			var newY = Mathf.Lerp(guiTexture.pixelInset.y, 410, 10 * Time.deltaTime);
			var inset = guiTexture.pixelInset;
			inset.y = newY;
			guiTexture.pixelInset = inset;
		}
		if (comboLife == 0){
			Kill();
		} else {
			multiplierText.text = "" + multiplier;
		}

		if (Time.timeScale == 0){
			guiTexture.enabled = false;
			multiplierText.enabled = false;
		}
		else
		{
			guiTexture.enabled = true;
			multiplierText.enabled = true;
		}
		
		comboPoints = points.points - comboOverallStartPoints;
		
		
		
		
	}

	virtual public void Main (){
	}
}
