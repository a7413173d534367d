/*
 * Holds the sound and music levels, loaded from PlayerPrefs, and shows them as whole percentages.
 * The Go methods move the highlighted row or step a level by 0.1, saving both levels each time.
 */
using UnityEngine;

[System.Serializable]
public class OuyaOptionsSelect : MonoBehaviour {

	public GUITexture[] selections;
	public int curSelection;
	public OuyaController ouyaInput;
	public MenuSwitch menuSwitch;
	public AudioClip scrollSound;
	public AudioClip selectSound;
	public AudioSource audioComponent;
	
	public float soundValue;
	public float musicValue;
	
	public GUIText soundValueGUI;
	public GUIText musicValueGUI;
	
	private bool canCycleUp = false;
	private bool canCycleDown = false;
	private bool canCycleRight = false;
	private bool canCycleLeft = false;
	private bool canPressO = false;
	
	/// <summary>
	/// A missing key starts that level at 1.
	/// </summary>
	public void Start (){
		if(PlayerPrefs.HasKey("Sound")) soundValue = PlayerPrefs.GetFloat("Sound");
		else soundValue = 1;
		
		if(PlayerPrefs.HasKey("Music")) musicValue = PlayerPrefs.GetFloat("Music");
		else musicValue = 1;
	}

	public void LateUpdate () {
		
		// Wraps the row and clamps both levels to 0..1 before display; for example, 0.7 shows as
		// 70. Rounding also hides float drift from repeated 0.1 steps.
		if(curSelection < 0) curSelection = selections.Length-1;
		if(curSelection > selections.Length-1) curSelection = 0;
		
		if(soundValue < 0) soundValue = 0;
		if(soundValue > 1) soundValue = 1;

		if(musicValue < 0) musicValue = 0;
		if(musicValue > 1) musicValue = 1;		
		
		musicValueGUI.text = Mathf.RoundToInt(musicValue*100).ToString();
		soundValueGUI.text = Mathf.RoundToInt(soundValue*100).ToString();
	}
	
	public void OnDisable(){
		canCycleDown = false;
		canCycleUp = false;
		canCycleRight = false;
		canCycleLeft = false;
		canPressO = false;
	}
	
	public void GoUp(){
		audioComponent.PlayOneShot(scrollSound);
		curSelection --;
	}
	
	public void GoDown(){
		audioComponent.PlayOneShot(scrollSound);
		curSelection ++;
	}
	
	/// <summary>
	/// Row 0 adjusts sound and row 1 adjusts music. Any other row changes neither but still plays
	/// the sound and saves both values.
	/// </summary>
	public void GoRight(int line){
		audioComponent.PlayOneShot(scrollSound);
		if(line == 0) soundValue += 0.1f;
		if(line == 1) musicValue += 0.1f;
		if(soundValue > 1) soundValue = 1;
		if(musicValue > 1) musicValue = 1;
		
		PlayerPrefs.SetFloat("Sound", soundValue);
		PlayerPrefs.SetFloat("Music", musicValue);
	}
	
	public void GoLeft(int line){
		audioComponent.PlayOneShot(scrollSound);
		if(line == 0) soundValue -= 0.1f;
		if(line == 1) musicValue -= 0.1f; 
		if(musicValue < 0) musicValue = 0;
		if(soundValue < 0) soundValue = 0;

		PlayerPrefs.SetFloat("Sound", soundValue);
		PlayerPrefs.SetFloat("Music", musicValue);
	}
}
