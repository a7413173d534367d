/*
 * Start sends a form with game, playerName and score fields to highscore_url. After the response
 * arrives, it logs the error and stops, or otherwise logs the returned text.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang;

[Serializable]
public class HighscoresPL : MonoBehaviour {

	public string highscore_url = "http://www.my-site.com/highscores.pl";
	public string playName = "Player 1";
	public int score = -1;
	virtual public IEnumerator Start () {
		var form = new WWWForm();
		form.AddField( "game", "MyGameName" );
		form.AddField( "playerName", playName );
		form.AddField( "score", score );
		
		WWW download = new WWW( highscore_url, form );
		
		yield return download;
		
		if(!string.IsNullOrEmpty(download.error)) 
		{
			print( "Error downloading: " + download.error );
			// Stopping here keeps an error response from being logged as scores.
			yield break; // Abort! Abort!
		}
		
		// show the highscores
		Debug.Log(download.text);
	}

	public virtual void Main (){
	}
}
