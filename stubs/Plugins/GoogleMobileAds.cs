// Stands in for the Google Mobile Ads plug-in: no ads are shown here, calls are logged.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public enum Gender { Male }

	public class BannerView {
		public void Hide() { Debug.Log("BannerView Hide"); }
	}

	public class InterstitialAd {
		public void Show() { Debug.Log("InterstitialAd Show"); }
	}

	public class AdRequest {
		// The targeting has no ad server to go to here: it is dropped.
		public class Builder {
			public Builder AddKeyword(string keyword) { return this; }
			public Builder SetGender(Gender gender) { return this; }
			public Builder SetBirthday(DateTime birthday) { return this; }
			public Builder TagForChildDirectedTreatment(bool tag) { return this; }
			public Builder AddExtra(string key, string value) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}
}
