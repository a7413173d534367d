using UnityEngine;

public class MemoryUsage : MonoBehaviour {


	public virtual void Main () {
		// Main is not a Unity message, so this only runs if another script calls it.
		DontDestroyOnLoad (this);
	}

	public virtual void Start () {
	}
	
	public virtual void OnGUI () {

	}
}
