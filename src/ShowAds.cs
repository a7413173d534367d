using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

public class ShowAds : MonoBehaviour
{
	public virtual void ShowAd ()
	{
		if (Advertisement.isReady())
		{
			Advertisement.Show();
		}
	}
}
