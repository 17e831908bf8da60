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

		// Plays the ad and uses it up; the caller moves on by itself.
		public void PlayV4VCAd() {
			Console.WriteLine(_adAvailable ? "Ad: playing rewarded video" : "Ad: no ad to play");
			_adAvailable = false;
		}
	}
}
