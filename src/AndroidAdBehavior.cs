using UnityEngine;

/// <summary>
/// The Android ad banner. The SceneManager creates it hidden on the title screen while ads are
/// unpaid, shows it on the title screen and after a death, and hides it during play.
/// </summary>
public class AndroidAdBehavior : MonoBehaviour
{
    public AdBanner banner;

    public void BannerCreateAndHide()
    {
        banner = new AdBanner();
        banner.Hide();
    }

    // A banner exists only after BannerCreateAndHide (not when the ads were already paid at start).
    public void BannerShow()
    {
        if (banner != null)
            banner.Show();
    }

    public void BannerHide()
    {
        if (banner != null)
            banner.Hide();
    }
}
