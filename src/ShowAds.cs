using UnityEngine;
using UnityEngine.Advertisements;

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
