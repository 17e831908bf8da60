// Stands in for the AdColony video ads service (rewarded V4VC ads).
using System;

namespace IXNETEC.Services {
	public class AdColonyService {
		private bool _adAvailable;

		public void RequestAd() {
			_adAvailable = true;
		}

		public bool IsV4VCAvailable() {
			return _adAvailable;
		}

		// Plays the ad and uses it up; true when an ad was there to be watched to its end.
		public bool PlayV4VCAd() {
			bool played = _adAvailable;
			Console.WriteLine(played ? "Ad: playing rewarded video" : "Ad: no ad to play");
			_adAvailable = false;
			return played;
		}
	}
}
