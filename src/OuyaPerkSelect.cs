/*
 * Runs a two-row picker in which the perks row and the streaks row are strips of GUITexture icons.
 * Start loads both selected indices from PlayerPrefs, and OnEnable lays the icons out around them.
 * Each frame, Update drags a row under a finger. Once no finger is down, it snaps the selection to
 * the icon nearest x 0 and eases every icon toward its slot. It then locks items by player level
 * and saves the selection while both picks are unlocked. When the fade's alpha reaches 0.5, it
 * loads the next scene. GoLeft and GoRight, called by arrow buttons with a row number, step the
 * same shared indices.
 */
using UnityEngine;

[System.Serializable]
public class OuyaPerkSelect : MonoBehaviour {

	/// <summary>
	/// An icon's array index is its selection index, and that index also reads perksData and
	/// streaksData, so each data array must be at least as long as its icon row.
	/// </summary>
	public GUITexture[] perks;
	public GUITexture[] streaks;

	public GUITexture perkSelectionHighlight;
	public GUITexture streakSelectionHighlight;

	/// <summary>
	/// Slot i is placed at (i - selection + 2) * itemSpacing, so the selected icon sits two
	/// spacings in. With spacing 0.2, selection 3 and i 5, the offset is 0.4.
	/// </summary>
	public float itemSpacing;
	public int curSelectionPerks;
	public int curSelectionStreaks;

	public int lineSelected;

	public GUIText itemName;
	public GUIText itemDescription;
	public GUITexture selectedBoxPerks;
	public GUITexture selectedBoxStreaks;
		
	public OuyaController ouyaInput;
	public MenuSwitch menuSwitch;
	public XPSaver currentLevel;
	public AudioClip scrollSound;	
	public AudioClip selectSound;
	public AudioSource audioComponent;
	
	public WhiteFade fade;
	public GameObject playButton;
	
	public GUITexture touchAreaPerks;
	public GUITexture touchAreaStreaks;
	public GUIText temp;

	/// <summary>
	/// Update uses frameSmoothTime * 220 * Time.deltaTime as the Lerp factor. With 0.3 at 60 fps
	/// that is 1.1, which Mathf.Lerp clamps to 1, so the icons jump straight to their slots. At 120
	/// fps it is 0.55.
	/// </summary>
	public float frameSmoothTime = 0.3F;
	
	private float perkVelocity;
	private float streakVelocity;
	/// <summary>
	/// Set false once a touch drags the row. The next frame without touches then picks the icon
	/// nearest x 0 as the selection and sets it true again, so an undragged row is never
	/// re-snapped.
	/// </summary>
	private bool checkedFrameDistancePerks = true;
	private bool checkedFrameDistanceStreaks = true;
	
	/// <summary>
	/// This is the array of performs that we will get our data from when populating the stuff.
	/// I'm putting it in arrays so you can just add more stuff just by adding a new element
	/// in the inspector, rather than code.
	/// </summary>
	public Item[] perksData;
	public Item[] streaksData;
	
	private bool canGoRight = false;
	private bool canGoLeft = false;
	private bool canPressO = false;
	
	/// <summary>
	/// Counts each time FindClosestPerk finds a closer icon, and is shown in temp.
	/// </summary>
	public int timesCalled = 0;
	
	
	public virtual void  Start (){
		// PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts on item 0. A
		// stored index is used unchecked to index the data arrays.
		curSelectionStreaks = PlayerPrefs.GetInt("SelectedStreak");
		curSelectionPerks = PlayerPrefs.GetInt("SelectedPerk");
		
		selectedBoxStreaks.texture = streaksData[curSelectionStreaks].image;
		selectedBoxPerks.texture = perksData[curSelectionPerks].image;
	}
	
	
	/// <summary>
	/// Writes the slot layout into pixelInset.x, while Update moves transform.localPosition.x; both
	/// use the same slot formula.
	/// </summary>
	public virtual void  OnEnable (){
		int i = 0;
		int i1 = 0;
		foreach (GUITexture icon in perks)
	 	{
			Rect inset = icon.pixelInset;
		 	inset.x = (i-curSelectionPerks+2)*itemSpacing;
			icon.pixelInset = inset;
		 	i++;	
		 }
		foreach (GUITexture icon in streaks)
	 	{
			Rect inset = icon.pixelInset;
		 	inset.x = (i1-curSelectionStreaks+2)*itemSpacing;
			icon.pixelInset = inset;
		 	i1++;	
		 }
	}
	
	
	public virtual void Update (){
		// A touch over a row drags every item of that row by its finger delta divided by 450.
		for (int i = 0; i < Input.touchCount; i++) {
			Touch touch = Input.GetTouch(i);
	 		{
			//Calculate how much to move in each direction
				if(touchAreaPerks.HitTest(touch.position)){
					checkedFrameDistancePerks = false;
					foreach (GUITexture icon in perks)
	 				{
						Vector3 pos = icon.transform.localPosition;
		 				pos.x = icon.transform.localPosition.x + touch.deltaPosition.x / 450;
						icon.transform.localPosition = pos;
		 			}
		 		
		 		}
				if(touchAreaStreaks.HitTest(touch.position)){
					checkedFrameDistanceStreaks = false;
					foreach (GUITexture icon in streaks)
	 				{
						Vector3 pos = icon.transform.localPosition;
		 				pos.x = icon.transform.localPosition.x + touch.deltaPosition.x / 450;
						icon.transform.localPosition = pos;
		 			}		 		
		 		}
			}	
		}
		
		// Selection snapping and easing run only on frames with no finger on the screen.
		if(Input.touchCount == 0)
		{	
			int curSelectionMovePerks =0;
		//Calculate the current selection
			foreach (GUITexture icon in perks)
	 		{
		 		// FindClosestPerk is called once per icon. The index of the icon that equals its
		 		// result becomes the new selection.
		 		if(!checkedFrameDistancePerks && icon == FindClosestPerk())
		 		curSelectionPerks = curSelectionMovePerks;
		 		
		 		curSelectionMovePerks++;
			}
			
			curSelectionMovePerks =0;
			foreach (GUITexture icon in perks)
	 		{
	 			// The target x is (i - selection + 2) * itemSpacing - 0.5. With itemSpacing 0.25,
	 			// the selected icon lands at x 0, the point FindClosestPerk measures from.
	 			float newX = Mathf.Lerp(icon.transform.localPosition.x, (curSelectionMovePerks - curSelectionPerks + 2) * itemSpacing - 0.5f, frameSmoothTime * 220 * Time.deltaTime);
				Vector3 pos = icon.transform.localPosition;
	 			pos.x = newX;
				icon.transform.localPosition = pos;
	 			curSelectionMovePerks++;
			}
			checkedFrameDistancePerks = true;
			
			int curSelectionMoveStreaks =0;
		//Calculate the current selection
			foreach (GUITexture icon in streaks)
	 		{
		 		if(!checkedFrameDistanceStreaks && icon == FindClosestStreak())
		 		curSelectionStreaks = curSelectionMoveStreaks;
		 		
		 		curSelectionMoveStreaks++;
			}
			curSelectionMoveStreaks =0;
			foreach (GUITexture icon in streaks)
	 		{		
	 			float newX2 = Mathf.Lerp(icon.transform.localPosition.x, (curSelectionMoveStreaks - curSelectionStreaks + 2) * itemSpacing - 0.5f, frameSmoothTime * 220 * Time.deltaTime);
				Vector3 pos = icon.transform.localPosition;
	 			pos.x = newX2;
				icon.transform.localPosition = pos;
		 		curSelectionMoveStreaks++;	
		 	}
		 	
		 	checkedFrameDistanceStreaks = true;
		}
		
		 // Check to see if the player has reached the right level
		foreach (Item streak in streaksData)
		 {
		 	// Compares against currentLevel + 1. An item needing level 5 stays locked at
		 	// currentLevel 3 and unlocks at 4.
		 	if(currentLevel.currentLevel + 1 < streak.levelRequired)
		 		streak.lockedGUI.enabled = true;
		 	else
		 		streak.lockedGUI.enabled = false;
		 }
		foreach (Item perk in perksData)
		 {
		 	if(currentLevel.currentLevel + 1 < perk.levelRequired)
		 		perk.lockedGUI.enabled = true;
		 	else
		 		perk.lockedGUI.enabled = false;
		 }
			
		// While G is held, both rows are re-snapped to their nearest icons every frame, whatever
		// the touch state.
		if(Input.GetKey("g"))
		{	
			int curSelectionMovePSHACK =0;
			int curSelectionMovePSHACK2 =0;
		//Calculate the current selection
			foreach (GUITexture icon in perks)
	 		{
		 		if(icon == FindClosestPerk())
		 		curSelectionPerks = curSelectionMovePSHACK;
		 		
		 		curSelectionMovePSHACK++;
			}
			foreach (GUITexture icon in streaks)
	 		{
		 		if(icon == FindClosestStreak())
		 		curSelectionStreaks = curSelectionMovePSHACK2;
		 		
		 		curSelectionMovePSHACK2++;
			}
		}
		 // Check to see if player has reached the level required for their streak and perk
		 if(currentLevel.currentLevel+1 >= streaksData[curSelectionStreaks].levelRequired && currentLevel.currentLevel + 1 >= perksData[curSelectionPerks].levelRequired)
		 {
		 	if(playButton)
		 	playButton.SetActiveRecursively(true);
		 	selectedBoxStreaks.texture = streaksData[curSelectionStreaks].image;
			selectedBoxPerks.texture = perksData[curSelectionPerks].image;
			// Update the player's perks and streaks
			PlayerPrefs.SetInt("SelectedStreak", curSelectionStreaks);
			PlayerPrefs.SetInt("SelectedPerk", curSelectionPerks);		 	
		 }
		 // Checks if the player has selected a perk or streak that they can't yet use
		 else
		 {
		 	if(playButton)
		 	playButton.SetActiveRecursively(false);
		 	
		 }
		
		// When the fade is at least half opaque, the prefs are saved. Map 0 loads build index 2.
		// Maps 1 and 2 load it only if their comic was seen; otherwise they set CurrentComic and
		// load Comics. Any other Map loads nothing.
		if(gameObject.active)
		if(fade.guiTexture.color.a >=.5f)
		{
			PlayerPrefs.Save();
			if(PlayerPrefs.GetInt("Map") == 0)
				Application.LoadLevel(2);
			if(PlayerPrefs.GetInt("Map") == 1)
				if(PlayerPrefs.GetInt("SeenStreetComic") == 1)
					Application.LoadLevel(2);	
				else
				{
					PlayerPrefs.SetInt("CurrentComic",1);
					Application.LoadLevel("Comics");
				}
			if(PlayerPrefs.GetInt("Map") == 2)
				if(PlayerPrefs.GetInt("SeenForestComic") == 1)
					Application.LoadLevel(2);
				else
				{
					PlayerPrefs.SetInt("CurrentComic",2);
					Application.LoadLevel("Comics");
				}
		}

		
		// Applies wrapping to the indices this frame has changed, so they are in range when the
		// next frame uses them.
		WrapSelection();
	}
	
	/// <summary>
	/// Wraps the selection around the row ends.
	/// </summary>
	public virtual void WrapSelection (){
		// With 5 perks, -1 becomes 4 and 5 becomes 0.
		if(curSelectionPerks < 0)
		curSelectionPerks = perks.Length-1;
		if(curSelectionPerks  > perks.Length-1)
		curSelectionPerks = 0;
		
		if(curSelectionStreaks < 0)
		curSelectionStreaks = streaks.Length-1;
		if(curSelectionStreaks  > streaks.Length-1)
		curSelectionStreaks = 0;
	}
	
	public virtual GUITexture FindClosestPerk (){
		temp.text = timesCalled.ToString();
		GUITexture closest = null;
		// Because the test is a strict <, on a tie the earlier icon wins. An empty row returns
		// null.
		float closestDistance = 999999f;
		foreach (GUITexture icon in perks) {
			
			Debug.Log(icon + "" + Mathf.Abs(icon.transform.localPosition.x)	);
			// Distance is the absolute localPosition.x, measured from 0.
			if (Mathf.Abs(icon.transform.localPosition.x - 0) < closestDistance) {
				closest= icon;
				timesCalled++;
				closestDistance = Mathf.Abs(icon.transform.localPosition.x - 0);
			}
		}
		Debug.Log(closest);
		return closest;
	}
	
	public virtual GUITexture FindClosestStreak (){
		GUITexture closest = null;
		float closestDistance = 999999f;
		foreach (GUITexture icon in streaks) {
			
			Debug.Log(icon + "" + Mathf.Abs(icon.transform.localPosition.x)	);
			if (Mathf.Abs(icon.transform.localPosition.x - 0) < closestDistance) {
				closest= icon;
				closestDistance = Mathf.Abs(icon.transform.localPosition.x - 0);
			}
		}
		Debug.Log(closest);
		return closest;
	}
	
	public virtual void OnDisable (){
		canGoRight = false;
		canGoLeft = false;
		canPressO = false;
	}
	
	
	/// <summary>
	/// These overloads move only the focused row, wrapping it at its ends before Update reads it.
	/// </summary>
	public virtual void GoRight (){
	 	audioComponent.PlayOneShot(scrollSound);
		if(lineSelected == 0)
		curSelectionPerks ++;
		if(lineSelected == 1)
		curSelectionStreaks++;
		WrapSelection();
		
	}
	
	public virtual void GoLeft (){
		audioComponent.PlayOneShot(scrollSound);
		if(lineSelected == 0)
		curSelectionPerks --;
		if(lineSelected == 1)
		curSelectionStreaks--;
		WrapSelection();
		
	}
	
	/// <summary>
	/// The name text changes only for an item whose id equals the new index, looked up after the
	/// index wraps.
	/// </summary>
	public virtual void GoRight (int line){
		// The sound plays before the index moves, and PerkArrow plays another one after this call
		// returns.
		audioComponent.PlayOneShot(scrollSound);
		if(line == 0)
		curSelectionPerks ++;
		if(line == 1)
		curSelectionStreaks++;
		WrapSelection();
		
		if(line == 0)
		{		
			// Every item is scanned, so when ids repeat the last match sets the text. If no id
			// matches, the name and description keep their old text.
			foreach(Item perk in perksData) {
				if (curSelectionPerks == perk.id)
				{
					itemName.text = perk.name;
					itemDescription.text = perk.description;
				}
			}
		}
		if(line == 1)
		{
			foreach(Item streak in streaksData) {
				if (curSelectionStreaks == streak.id)
				{
					itemName.text = streak.name;
					itemDescription.text = streak.description;
				}
			}
		}
	}
	
	public virtual void GoLeft (int line){
	 	audioComponent.PlayOneShot(scrollSound);
		if(line == 0)
		curSelectionPerks --;
		if(line == 1)
		curSelectionStreaks--;
		WrapSelection();
		
		if(line == 0)
		{		
			foreach(Item perk in perksData) {
				if (curSelectionPerks == perk.id)
				{
					itemName.text = perk.name;
					itemDescription.text = perk.description;
				}
			}
		}
		if(line == 1)
		{
			foreach(Item streak in streaksData) {
				if (curSelectionStreaks == streak.id)
				{
					itemName.text = streak.name;
					itemDescription.text = streak.description;
				}
			}
		}
	}
}
