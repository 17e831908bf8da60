namespace IXNETEC.Business {
	/// <summary>
	/// Why currency was earned; picks the title of EarnCurrencyPanelView.
	/// </summary>
	public enum EarnType {
		Others,
		DuplicatedEventItem,
		DuplicatedTrader,
		IAP,
		OfflineVault
	}
}
