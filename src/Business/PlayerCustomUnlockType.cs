namespace IXNETEC.Business {
	/// <summary>
	/// MaxCoin contains a space, so it never equals DailyBonusRewardType.MaxCoin.
	/// </summary>
	public class PlayerCustomUnlockType {
		public const string Coin = "Coin";
		public const string Gem = "Gem";
		public const string Learning = "Learning";
		public const string MaxCoin = "Max Coin"; // 상세보기만 하고 구매불가
		public const string Achievement = "Achievement"; // 상세보기만 하고 구매불가
		public const string Event = "Event"; // 상세보기만 하고 구매불가
        public const string Daily = "Daily"; // Daily Bonus
	}
}
