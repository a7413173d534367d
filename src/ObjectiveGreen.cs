using UnityEngine;

public class ObjectiveGreen : MonoBehaviour {

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	// Hides this object for map 2; once inactive its Update no longer runs.
	if(PlayerPrefs.GetInt("Map") == 2){
		gameObject.active = false;
	}
	}
}
