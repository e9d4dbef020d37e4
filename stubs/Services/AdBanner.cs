// Stand-in for the ad network's banner: logs and keeps whether it is shown; no ad is fetched.
using UnityEngine;

public class AdBanner
{
	public bool visible;

	public AdBanner()
	{
		Debug.Log("Ad banner created (hidden)");
	}

	public void Show()
	{
		visible = true;
		Debug.Log("Ad banner shown");
	}

	public void Hide()
	{
		visible = false;
		Debug.Log("Ad banner hidden");
	}
}
