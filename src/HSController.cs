/*
 * Downloads and posts high scores over HTTP and draws a centred name-entry and score-list window.
 * DoStuff stores a finished score and starts getScores, whose response text becomes firstPlace,
 * which Update writes to a label every frame. Start downloads the score list into highScoreRows,
 * which OnGUI splits into name and score columns while enteringName is true. The Submit button
 * starts postScore, which reports its progress through postScoreResults and the sumbitting flag,
 * and OnGUI reads both to decide whether to show the name field.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

[Serializable]
public class HSController : MonoBehaviour
{
	private String secretKey;
	public String addScoreUrl;
	public String highscoreUrl;
	public String moreScoresUrlScores;
	public String moreScoresUrlNames;
	public String myhighscoreUrl;
	public String myScore;
	public String firstPlace;
	public String postScoreResults;
	public bool sumbitting;
	/// <summary>
	/// Holds -1 until DoStuff records a score, and postScore sends whatever value it holds.
	/// </summary>
	public int curScore = -1;
	public String myName;
	public GUIText myScoreGUI;
	public GUIText firstPlaceGUI;
	public bool enteringName;
	public GUIText postStatusGUI;
	public Vector2 scrollPosition;
	public String moreScoresNames;
	public String[] highScoreRows;
	public String moreScoresScores;
	public GUIStyle guiStyle;
	public GUIText scoreGUINames;
	public GUIText scoreGUIScores;
	public HSController()
	{
		secretKey = "mySecretKey";
		addScoreUrl = "http://localhost/unity_test/addscore.php?";
	    highscoreUrl = "http://localhost/unity_test/display.php";
		moreScoresUrlScores = "http://localhost/unity_test/display.php";
		moreScoresUrlNames = "http://localhost/unity_test/display.php";
		myhighscoreUrl = "http://localhost/unity_test/display.php";
	}
	
	/// <summary>
	/// Shows the score, keeps it for a later submission and refreshes the first-place text.
	/// </summary>
	public void DoStuff (int score)
	{
		myScoreGUI.text = "SCORED " + score + " POINTS";
		curScore = score;
		StartCoroutine(getScores());
	}
	
	public void Start ()
	{
		StartCoroutine(getMoreScoresScores());
	}
	
	public void OnGUI ()
	{
		if (enteringName) {
			float menu_width = 400;
			float menu_height = 400;
			// Centres a 400x400 area: on a 1280x720 screen the top-left corner is (440, 160).
			GUILayout.BeginArea(new Rect((Screen.width / 2) - (menu_width / 2), (Screen.height / 2) - (menu_height / 2), menu_width, menu_height));
			postStatusGUI.text = postScoreResults;
			GUILayout.BeginHorizontal();
			// After a successful post the name field and button stay hidden, so the window cannot
			// submit again, and they are also hidden while a post is in progress.
			if (postScoreResults != "Submitted score successfully!") {
				if (!sumbitting) {
					// TextField caps input at 10 characters, and the Regex then keeps only ASCII
					// letters, digits and spaces, so "Al!ce_9" becomes "Alce9".
					myName = GUILayout.TextField(myName, 10);
					myName = Regex.Replace(myName, "[^a-zA-Z0-9 ]", String.Empty);
					if (GUILayout.Button("Submit Score")) {
						StartCoroutine(postScore (myName, curScore));
					}
				}
			}
			GUILayout.EndHorizontal();
			scrollPosition = GUILayout.BeginScrollView (scrollPosition);
			GUILayout.BeginVertical();
			if (highScoreRows.Length > 0) {
				// Each row is expected as "name|score"; each valid row adds a line to the two labels.
				scoreGUINames.text = scoreGUIScores.text = String.Empty;
				foreach (String score in highScoreRows) {
					GUILayout.BeginHorizontal();
					// Rows without a '|', such as the empty line left by a trailing '\n', are
					// skipped; for "Ann|120|x" only "Ann" and "120" are used.
					String[] scoreValues = score.Split('|');
					if (scoreValues.Length > 1)
					{
						scoreGUINames.text += scoreValues[0] + "\n";
						scoreGUIScores.text += scoreValues[1] + "\n";
					}
					GUILayout.EndHorizontal();
				}
			} else {
				GUILayout.Label ("Downloading Scores...");
			}
			GUILayout.EndVertical();
			GUILayout.EndScrollView();
			if (GUILayout.Button("Close")) {
				enteringName = false;
			}
			GUILayout.EndArea();
		} else {
			postStatusGUI.text = String.Empty;
		}
	}
	
	public void Update ()
	{
		firstPlaceGUI.text = "1ST PLACE HOLDS " + firstPlace;
	}
	
	public IEnumerator postScore (String name, int score)
	{
		// Name, score and key are joined with no separators, so name "Bob" and score 50 give
		// "Bob50" followed by the key.
		String hash = Md5.Sum(name + score + secretKey);
		// Only the name is URL-escaped; the score is an int and the hash is appended as Md5.Sum
		// returns it.
		String highscore_url = addScoreUrl + "name=" + WWW.EscapeURL(name) + "&score=" + score + "&hash=" + hash;
		postScoreResults = "Submitting score...";
		sumbitting = true;
		WWW hs_post = new WWW(highscore_url);
		yield return hs_post;
		// Both branches clear sumbitting so the button can reappear, and only the success text
		// keeps it hidden.
		if (!String.IsNullOrEmpty(hs_post.error)) {
			print ("There was an error posting the high score: " + hs_post.error);
			postScoreResults = "There was an error posting the high score.";
			sumbitting = false;
		} else {
			postScoreResults = "Submitted score successfully!";
			sumbitting = false;
		}
	}
	
	public IEnumerator getScores ()
	{
		// Update shows this placeholder until the request ends, and then it shows the whole
		// response body as it is.
		firstPlace = "(Loading Score...)";
		WWW hs_get = new WWW(highscoreUrl);
		yield return hs_get;
		if (!String.IsNullOrEmpty(hs_get.error)) {
			print ("There was an error \ngetting the high score: \n" + hs_get .error);
			firstPlace = "(Error)";
		} else {
			firstPlace = hs_get.text;
		}
	}
	
	public IEnumerator getMoreScoresScores ()
	{
		// On success the response is split on '\n' for OnGUI; on error only moreScoresScores
		// changes, and highScoreRows keeps its earlier value.
		WWW hs_get = new WWW(moreScoresUrlNames);
		yield return hs_get;
		if (!String.IsNullOrEmpty(hs_get.error)) {
			print ("There was an error \ngetting the high score: \n" + hs_get .error);
			moreScoresScores = hs_get.error;
		} else {
			highScoreRows = hs_get.text.Split('\n');
		}
	}
	
	public void getMyScore ()
	{
	}
}
