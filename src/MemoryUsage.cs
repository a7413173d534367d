using UnityEngine;

public class MemoryUsage : MonoBehaviour {


	public virtual void Awake () {
		Main ();
	}

	public virtual void Main () {
		// UnityScript runs Main at load time, like Awake.
		DontDestroyOnLoad (this);
	}

	public virtual void Start () {
	}
	
	public virtual void OnGUI () {

	}
}
