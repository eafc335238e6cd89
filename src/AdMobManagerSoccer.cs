/*
 * Controls ads for the soccer scenes. displayInterstitial passes two of every three calls to the
 * Android component's ShowBanner, using a static counter shared by all instances. hideBanner hides
 * the banner view if one exists.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobManagerSoccer : MonoBehaviour
{
    private BannerView bannerView;
    private InterstitialAd interstitial;
	public AndroidAdMobBannerInterstitial androidInterstitial;
	static int inter = 0;
	void Start()
    {
		RequestBanner();
    }
    public void hideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

	public void displayInterstitial()
	{
		// With inter at 0, 1, 2, 3 the remainders are 0, 1, 2, 0, so the first, second and fourth
		// calls show an ad and the third is skipped.
		if (inter % 3 <= 1)
		{
			RequestInterstitial();
		}
		inter++;
	}

    private void RequestInterstitial()
    {
		if (androidInterstitial != null) {
			androidInterstitial.ShowBanner();	
		}

    }

    private void interstitialLoaded(object sender, System.EventArgs args)
    {
        interstitial.Show();
    }

    private void RequestBanner()
	{
    }

    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
            .AddKeyword("game")
            .SetGender(Gender.Male)
            .SetBirthday(new System.DateTime(1985, 1, 1))
            .TagForChildDirectedTreatment(false)
            .AddExtra("color_bg", "000000")
            .Build();
    }

 

	void Update () {
	}

}
