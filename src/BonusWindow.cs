/*
 * Each frame, while the linked crate exists, shows on the renderer's material the texture indexed
 * by that crate's bonusType.
 */
using UnityEngine;

public class BonusWindow : MonoBehaviour
{
	public Crate boxRunner;
	public Texture[] textures;
	public Renderer myRenderer;
	
	private Transform thisTransform;
	
	public virtual void Start()
	{
		thisTransform = transform;
	}
	
	public virtual void Update()
	{
		if(boxRunner)
			myRenderer.material.mainTexture = textures[boxRunner.bonusType];
	}
}
