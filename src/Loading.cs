/*
 * Loads scene 3 on start; once async is set, OnGUI labels its progress.
 */
using UnityEngine;

public class Loading : MonoBehaviour {
public AsyncOperation async;

	// Use this for initialization
	public virtual void Start () {
		Application.LoadLevel(3);
	}
	
	public virtual void OnGUI () {
	if(async != null){
		GUILayout.Label(""+async.progress);
	}
	}
}
