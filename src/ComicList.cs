/*
 * Plays a comic page by page, with the comic chosen by the CurrentComic preference and marked as
 * seen on start. Each click, at most one per second, advances a page, and a click on the last page
 * starts the fade. When the fade's alpha reaches 0.5, the comic's destination scene loads.
 */
using UnityEngine;

[System.Serializable]
public class Comic {
public Texture[] pages;
/// <summary>
/// Scene index to load after the last page; 1 instead means the main menu variant picked by the
/// Resolution preference.
/// </summary>
public int destination;
}

public class ComicList : MonoBehaviour {
public Comic[] comics;
public int curComic;
public int curPage;
public WhiteFade fade;
float lastClick = -1;

	// Use this for initialization
	public virtual void Start () {
		curComic = PlayerPrefs.GetInt("CurrentComic");
		if(curComic == 0){
			PlayerPrefs.SetInt("SeenStartComic", 1);
		}
		if(curComic == 1){
			PlayerPrefs.SetInt("SeenStreetComic", 1);
		}
		if(curComic == 2){
			PlayerPrefs.SetInt("SeenForestComic", 1);
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
	guiTexture.texture = comics[curComic].pages[curPage];
		if(Input.GetMouseButtonDown(0) && Time.time > (lastClick + 1)){
			if(curPage < comics[curComic].pages.Length - 1){
				curPage += 1;
			}
			else {
				fade.DoFade();
			}
			lastClick = Time.time;
		}
		if(fade.guiTexture.color.a >= .5f){
			if(comics[curComic].destination == 1){
				if(PlayerPrefs.GetString ("Resolution") == "480p"){
					Application.LoadLevel("Main Menu 480p");
				}
				if(PlayerPrefs.GetString ("Resolution") == "720p"){
					Application.LoadLevel("Main Menu 1");
				}
				if(PlayerPrefs.GetString ("Resolution") == "1080p"){
					Application.LoadLevel("Main Menu 1080p");
				}
			}
			else {
				Application.LoadLevel(comics[curComic].destination);
			}
		}
	}
}
