/*
 * Pulses the uniform scale between scale + 2/3 and scale + 4/3, about 2.4 times a second.
 */
using UnityEngine;

public class Ring : MonoBehaviour
{
	public float scale = 1.9f;
	
	public virtual void Update ()
	{
		float newScale = Mathf.Sin(Time.time*15)+3;
		newScale /= 3;
		
		Vector3 newLocalScale = transform.localScale;
		newLocalScale.x = scale + newScale;
		newLocalScale.y = scale + newScale;
		newLocalScale.z = scale + newScale;
		transform.localScale = newLocalScale;
	}
}
