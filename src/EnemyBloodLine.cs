/*
 * Shows a blood splat when the Gore preference reads 0, which is also PlayerPrefs' default for a
 * missing key, and collapses it otherwise. Spawn colors it, Update grows its x and z scale toward
 * finalScale, and DeleteSplat deactivates it.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyBloodLine   : MonoBehaviour{
	public Renderer myRenderer ;
	public Color myColor ;
	public bool animate  = true;
	public Vector3 finalScale ;
	public float speed ;
	private float lastShot  = -10f;

	public virtual void  Start (){
		if (PlayerPrefs.GetInt("Gore")  ==  0){
			Spawn();
		}else{
			DeleteSplat();
		}
	}

	public virtual void  Spawn (){

		if (animate){
                        myRenderer.material.color  = myColor;
		}else{
			CancelInvoke("DeleteSplat");
			// Non-animated splats remove themselves after 3 s; the cancel keeps only one pending
			// call.
			Invoke("DeleteSplat", 3);	
		}
		var color = myRenderer.material.color;
		color.a = 1f;
		myRenderer.material.color = color;
	}

	public virtual void  Update (){
		if (PlayerPrefs.GetInt("Gore")  ==  0){
			if (transform.localScale.x  <  finalScale.x){
				var x  = transform.localScale.x + speed * Time.deltaTime ;
				var scale = transform.localScale;
				scale.x = x;
				transform.localScale = scale;
			}
			if (transform.localScale.z  <  finalScale.z){
				// z grows in proportion to finalScale.z: with speed 2, finalScale.z 0.5 and a 0.02
				// s frame, it gains 0.02 per frame. Either axis can pass its target by one step.
				var z  = transform.localScale.z +speed * Time.deltaTime * finalScale.z ;
				var scale = transform.localScale;
				scale.z = z;
				transform.localScale = scale;
			}	
		}else{
			var scale = transform.localScale;
			scale.z = 0;
			transform.localScale = scale;
			var scale2 = transform.localScale;
			scale2.x = 0;
			transform.localScale = scale2;	
		}
	}

	public virtual void  DeleteSplat (){
		var offset = myRenderer.material.mainTextureOffset;
		offset.x = 0;
		myRenderer.material.mainTextureOffset = offset;
		gameObject.SetActiveRecursively(false);
	}
}
