namespace IXNETEC {
	/// <summary>
	/// Tracking links opened from the banners.
	/// </summary>
	public static class AppsFlyerService {
		public const string EVLTrackingLinkURL = "https://example.com/evl";
		public const string IXNETECTrackingLinkURL = "https://example.com/ixnetec";
	}
}
