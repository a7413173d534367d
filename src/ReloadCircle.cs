using UnityEngine;

public class ReloadCircle : MonoBehaviour {
public Material mat;
public Renderer rend;
public bool reloading = false;
int curFrameCount = 0;

	// Use this for initialization
	public virtual void Start () {
		Vector2 offset = mat.mainTextureOffset;
		offset.x = 0;
		offset.y = .5f;
		mat.mainTextureOffset = offset;
	}
	
	public virtual void Reload (float reloadTime) {
		if(!reloading){
			Vector2 offset = mat.mainTextureOffset;
			offset.x = 0;
			offset.y = .5f;
			mat.mainTextureOffset = offset;
			curFrameCount = 0;
			// reloadTime is the length of each of the eight frames: the weapons pass an eighth of
			// their reload.
			InvokeRepeating("Cycle", 0, reloadTime);
			reloading = true;
			rend.enabled = true;
		}
	}
	public virtual void Cycle () {
		Vector2 offset = mat.mainTextureOffset;
		offset.x += .25f;
		mat.mainTextureOffset = offset;
		if(mat.mainTextureOffset.x >= 1){
			offset.x = 0;
			offset.y = .5f;
			mat.mainTextureOffset = offset;
		}
		curFrameCount += 1;
		// Eight steps of .25 wrap the x offset back to zero after the fourth, so the strip is
		// shown twice before the renderer hides.
		if(curFrameCount >= 8){
			CancelInvoke("Cycle");
			reloading = false;
			rend.enabled = false;
		}
	}
}
