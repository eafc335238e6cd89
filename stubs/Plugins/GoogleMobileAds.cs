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
		// Gathers the targeting, logged when built.
		public class Builder {
			string s = "AdRequest";
			Builder add(string what) { s += ", " + what; return this; }
			public Builder AddKeyword(string keyword) { return add("keyword " + keyword); }
			public Builder SetGender(Gender gender) { return add("gender " + gender); }
			public Builder SetBirthday(DateTime birthday) { return add("birthday " + birthday.ToString("yyyy-MM-dd")); }
			public Builder TagForChildDirectedTreatment(bool tag) { return add("child directed " + tag); }
			public Builder AddExtra(string key, string value) { return add(key + " " + value); }
			public AdRequest Build() { Debug.Log(s); return new AdRequest(); }
		}
	}
}
