/// <summary>
/// How an offerwall run of TapjoyManager.ShowOfferwall ended.
/// </summary>
public enum TapjoyOfferwallResult
{
    Success,
    LoadWallFail,
    GetCurrencyFail,
    SpendCurrencyFail
}
