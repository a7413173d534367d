using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class NewScores : MonoBehaviour {
	private string secretKey = "mySecretKey"; // Edit this value and make sure it's the same as the one stored on the server
	public string addScoreUrl = "http://localhost/unity_test/addscore.php?"; // be sure to add a ? to your url
	public string highscoreUrl = "http://localhost/unity_test/display.php";
	public string moreScoresUrl = "http://localhost/unity_test/display.php";
	public string myhighscoreUrl = "http://localhost/unity_test/display.php?";
	public GUIText myScoreGUI;
	public GUIText firstPlaceGUI;
	public string firstPlace;
	public int curScore = 11121;
	public bool enteringName = true;
	public bool showingScores;
	public GUIText postStatusGUI;
	public string postScoreResults;
	public bool submitting;
	public String[] highScoreRows;
	public GUIText scoreGUINames;
	public GUIText scoreGUIScores;
	public string myName;
	public string myRank;
	public GUIText myRankGUI;
	public GameObject blackStrip;
	public GUIText submitScoreScoreDisplay;
	public GUIStyle nameEntryBoxStyle;
	public GUISkin entryBoxSkin;
	public GameObject submitButton;

	private string longNameString;
	private string longScoreString;

	/// <summary>
	/// This runs when a game ends. It shows the score, reopens name entry and starts both score
	/// fetches.
	/// </summary>
	virtual public void DoStuff (int score) {
		myScoreGUI.text = "SCORED " + score + " POINTS";
		curScore = score;
		myRank = "...";
		enteringName = true;
		StartCoroutine(getMoreScores());
		StartCoroutine(getScores());
		Screen.showCursor = true;

	}

	// Use this for initialization
	virtual public void Start () {
		System.GC.Collect();
		showingScores = true;
	}
	
	// Update is called once per frame
	virtual public void Update () {
		firstPlaceGUI.text = "1ST PLACE HOLDS " + firstPlace;
		scoreGUINames.enabled = showingScores;
		myRankGUI.text = "Your Rank: #" + myRank;
		scoreGUIScores.enabled = showingScores;
		submitScoreScoreDisplay.text = "YOUR SCORE: " + curScore;
		blackStrip.active = enteringName;
		// Both columns are rebuilt every frame from highScoreRows. Until rows arrive,
		// longNameString keeps whatever status text getMoreScores set.
		if( showingScores && highScoreRows.Length > 0){
			longNameString = string.Empty;
			longScoreString = string.Empty;
			foreach(String row in highScoreRows) {
				var nameAndScore = new String[2];
					// Every non-empty row must hold "name|score", since index 1 is read.
					nameAndScore = row.Split("|"[0]);
				// This skips blank rows, such as the one left after a trailing newline.
				if(row != string.Empty) { 
					longNameString += nameAndScore[0] + "\n"; 
					longScoreString += nameAndScore[1] + "\n";
				}
			}		
		}
		scoreGUINames.text = longNameString;
		scoreGUIScores.text = longScoreString;
	}




	public virtual void  Skip (){
		enteringName = false;
	}
	
	virtual public void OnGUI (){
		GUI.skin = entryBoxSkin;	
		postStatusGUI.text = postScoreResults;
		if (enteringName){

			float boxWidth = 400; // the width in pixels of the box.
			float boxHeight = 50; // the height in pixels of the box.
			if (PlayerPrefs.GetString("Resolution") == "1080p"){
				boxWidth *= 2; 
				boxHeight *= 2;
			}
			Vector3 nameBoxOffset = Camera.main.ViewportToScreenPoint(new Vector3(0, 0.12f, 0)); // offsets position of text box, currently 12% down the screen
			Vector3 boxOffset = Camera.main.ScreenToViewportPoint(new Vector3(0, boxHeight/2, 0)); // makes the screen above text box vertically centered

			// Input is capped at 12 characters. Disallowed characters are stripped right after, so
			// they never persist into the next frame.
			myName = GUI.TextField(new Rect(Screen.width/2 - boxWidth/2, nameBoxOffset.y - boxOffset.y, boxWidth, boxHeight), myName, 12);
			myName = System.Text.RegularExpressions.Regex.Replace(myName, "[^a-zA-Z0-9 ]", ""); // remove all characters other than a-z, A-Z, 0-9 and spaces


			// Submit appears only when the filtered name is non-empty. A name typed entirely of
			// symbols keeps it hidden.
			if (myName == string.Empty)
				submitButton.SetActiveRecursively(false);
			else 
				submitButton.SetActiveRecursively(true);


		}
		
	}
	
	public virtual void  Submit (){
		StartCoroutine(postScore(myName, curScore));
	}
	
	virtual public IEnumerator postScore (string name, int score)
	{
		// This connects to a server side php script that will add the name and score to a MySQL DB.
		// Supply it with a string representing the players name and the players score.
		enteringName = false;
		// This uses the same name, score, key order that the server expects.
		var hash = Md5.Sum(name + score + secretKey);
		var highscore_url = (((addScoreUrl + "name=") + WWW.EscapeURL(name)) + "&score=") + score + "&hash=" + hash;
		
		postScoreResults = "Submitting score...";
		submitting = true;
		WWW hs_post = null;
		// Post the URL to the site and create a download object to get the result.
		hs_post = new WWW ( highscore_url );
		yield return hs_post; // Wait until the download is done
		if (string.IsNullOrEmpty(hs_post.error) == false) {
			print ("There was an error posting the high score: " + hs_post.error);
			postScoreResults = "There was an error posting the high score.";
			submitting = false;
			// On failure the entry box reopens so the player can submit again.
			enteringName = true;
		}
		else 
		{
			postScoreResults = "Submitted score successfully!";
			submitting = false;
			enteringName = false;
			// getMyScore sends this stored id to look up the player's rank.
			PlayerPrefs.SetInt("MyID", UnityScript.Lang.UnityBuiltins.parseInt(hs_post.text));
			// once you've submitted the score, it's probably a good idea to update the scores too
			StartCoroutine(getMyScore());
		}
	}
	
	virtual public IEnumerator getScores (){

		WWW hs_get = null;
		firstPlace = "(Loading Score...)";
		hs_get = new WWW(highscoreUrl);			
		yield return hs_get;
		if ( !string.IsNullOrEmpty(hs_get.error) )
		{
			print ( "There was an error \ngetting the high score: \n" + hs_get.error  );
			firstPlace = "(Error)";
			// This retries the list fetch, not this request, so firstPlace stays "(Error)".
			GetError();
		}
		else{
			firstPlace = hs_get.text;
		}
	}
	
	virtual public IEnumerator getMoreScores (){
		WWW hs_get = null;
		longNameString = "Downloading Scores...";
		hs_get = new WWW(moreScoresUrl);			
		yield return hs_get;
		if ( string.IsNullOrEmpty(hs_get.error) == false ) {
			longNameString = "Error!";
			print ( "There was an error \ngetting the high score: \n" + hs_get.error  );
			// GetError restarts this coroutine, so a failing request repeats until it succeeds.
			GetError(); //retry!
		}
		else {
			// Each line of the response becomes one row.
			highScoreRows = hs_get.text.Split("\n"[0]);
		}
		
	}
	
	virtual public void GetError (){
		StartCoroutine(getMoreScores());
	}
	
	virtual public IEnumerator getMyScore (){
		WWW hs_get = null;
		myRank = "(Loading...)";
		hs_get = new WWW(myhighscoreUrl + "id=" + PlayerPrefs.GetInt("MyID"));			
		yield return hs_get;
		if ( !string.IsNullOrEmpty(hs_get.error) ){
			print ( "There was an error \ngetting the high score: \n" + hs_get.error  );
			myRank = "(Error)";
			// The rank request likewise repeats until it succeeds.
			GetMyScoreError();
		}
		else{
			myRank = hs_get.text;
		}

		
	}
	
	virtual public void GetMyScoreError (){
		StartCoroutine(getMyScore());
	}
	
	virtual public void Main (){
	}
}
