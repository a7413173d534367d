/*
 * Turns a GUITexture into a touch and mouse button that only responds while its alpha is at least
 * 0.5. A touch that begins on it shows touchedDown, and a touch that ends on it shows
 * touchedEnded, plays touchedAudio and runs the chosen Action. Mouse release does the same but
 * supports only ChangeScene.
 */
using UnityEngine;
using System;

[Serializable]
public class BasicButton : MonoBehaviour {
	
	public Action action = Action.ChangeScene;
	public string sceneName = string.Empty;
	public GameObject messageRecipient;
	public string message;
	public Texture touchedDown;
	public Texture touchedEnded;
	public AudioClip touchedAudio;
	public AudioSource cameraAudio;
	public float startingXPosition = -100000;
	public bool instantChange;



	
	// Use this for initialization
	virtual public void Start () {
	}
	
	// Update is called once per frame
	virtual public void Update () {
		if( guiTexture.color.a >= 0.5f)
			if( guiTexture.pixelInset.x == startingXPosition){
				for(int i = 0; i < Input.touchCount; i++){
					if(guiTexture.HitTest(Input.GetTouch(i).position)){
						if(Input.GetTouch(i).phase == TouchPhase.Began)
							guiTexture.texture = touchedDown;
						// Actions fire on release over the texture, not on press.
						if(Input.GetTouch(i).phase == TouchPhase.Ended){
							guiTexture.texture = touchedEnded;
							
		
							// cameraAudio is only used when a clip is assigned, so it can be left
							// empty for silent buttons.
							if(touchedAudio)
								cameraAudio.PlayOneShot(touchedAudio);
				
							
							
							if(action == Action.ChangeScene){
								// The Destination preference is written only on the touch path;
								// OnMouseUp loads the scene without setting it.
								PlayerPrefs.SetString("Destination", "iPad");
								Application.LoadLevel(sceneName);
								}
							if(action == Action.ReloadScene)
								Application.LoadLevel(Application.loadedLevel);
							if(action == Action.SendMessage)
								messageRecipient.SendMessage(message);
						}
					}if(Input.GetTouch(i).phase == TouchPhase.Stationary)
						if(!guiTexture.HitTest(Input.GetTouch(i).position))
							guiTexture.texture = touchedEnded;

				}
			}
	}

	virtual public void  OnMouseDown (){
		if( guiTexture.color.a >= 0.5f)
			guiTexture.texture = touchedDown;
	}

	virtual public void  OnMouseUp (){
		if( guiTexture.color.a >= 0.5f){
			guiTexture.texture = touchedEnded;



			if(touchedAudio)
				cameraAudio.PlayOneShot(touchedAudio);
			if(action == Action.ChangeScene)
				Application.LoadLevel(sceneName);
		}
	}
	
	virtual public void Main (){
	}
}
