using UnityEngine;

/// <summary>
/// The iOS ad banner: created hidden, hidden again after a remove-ads purchase.
/// </summary>
public class iAdBehavior : MonoBehaviour
{
    public AdBanner banner;

    void Awake()
    {
        banner = new AdBanner();
        banner.Hide();
    }

    public void BannerHide()
    {
        banner.Hide();
    }
}
