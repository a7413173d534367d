using UnityEngine;

public class MemoryUsage : MonoBehaviour {


	public virtual void Awake () {
		// Runs at load time, as UnityScript's Main did.
		DontDestroyOnLoad (this);
	}

	public virtual void Start () {
	}
	
	public virtual void OnGUI () {

	}
}
