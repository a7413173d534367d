/*
 * Plays Project, waits lifeTime seconds, plays Fade, then destroys its game object a quarter
 * second later.
 */
using UnityEngine;
using System.Collections;

using System;
using Boo.Lang;

[Serializable]
public class BubbleShield : MonoBehaviour
{
	public float lifeTime;
	public Animation animationComp;
	
	
	public virtual IEnumerator Start ()
	{
		animationComp.Play("Project");
		yield return (new WaitForSeconds(lifeTime));
		animationComp.Play("Fade");
		yield return (new WaitForSeconds(0.25f));
		Destroy(gameObject);
	}
}
