/*
 * Submits a score and then reloads the leaderboard text. postScore adds the escaped name, the
 * score and a hash from Md5.Sum over name, score and secretKey to addScoreUrl, then sends the
 * request. It reports progress in postScoreResults and, on success, stores the parsed response as
 * MyID. getScores then fetches highscoreUrl into firstPlace.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang;

[Serializable]
public class HSController1 : MonoBehaviour {

	 private string secretKey = "mySecretKey"; // Edit this value and make sure it's the same as the one stored on the server
	public string addScoreUrl = "http://localhost/unity_test/addscore.php?"; // be sure to add a ? to your url
	public string highscoreUrl = "http://localhost/unity_test/display.php";
	public string myhighscoreUrl = "http://localhost/unity_test/display.php";
	public string myScore;
	public string firstPlace;
	public string postScoreResults;
	public int curScore = -1; 
	public int idSelect;
	public string myName;
	public GUIText myPlaceGUI;
	public GUIText myScoreGUI;
	public GUIText firstPlaceGUI;



	public virtual void  DoStuff ( int score  ){


	}



	public virtual void  Update (){


	}
	public virtual IEnumerator postScore ( string name  ,   int score  ){

		// The input is name, then score, then key with no separators; for "Ann" and 120 it begins
		// "Ann120". The receiving side has to build the same string for the hash to match.
		var hash = Md5.Sum(name + score + secretKey);
		// Only the name is escaped, and addScoreUrl must already end with the query separator so
		// that "name=" becomes the first parameter.
		string highscore_url = (((addScoreUrl + "name=") + WWW.EscapeURL(name)) + "&score=") + score + "&hash=" + hash;

		postScoreResults = "Submitting score...";
		WWW hs_post = new WWW(highscore_url);
		// Yielding the request pauses the coroutine until the download finishes or fails.
		yield return hs_post;
		if ( !string.IsNullOrEmpty(hs_post.error) ){
			print ( "There was an error posting the high score: " + hs_post.error  );
			postScoreResults = "There was an error posting the high score: " + hs_post.error;

		}
		else{
			postScoreResults = "Submitted score successfully!";
			// The response text is parsed as an integer and kept as the player's ID.
			PlayerPrefs.SetInt("MyID", UnityScript.Lang.UnityBuiltins.parseInt(hs_post.text));
		}
		// This runs after both outcomes, so the board refreshes even when posting failed.
		StartCoroutine_Auto(getScores());

	}

	public virtual IEnumerator getScores (){

		firstPlace = "(Loading Score...)";
		WWW hs_get = new WWW(highscoreUrl);			
		yield return hs_get;
		if ( !string.IsNullOrEmpty(hs_get.error) ){
			print ( "There was an error \ngetting the high score: \n" + hs_get.error  );
			firstPlace = "(Error)";
		}
		else{
			firstPlace = hs_get.text;
		}

	}
	public virtual void  getMyScore (){

	}


	public virtual void  Main (){
	}
}
