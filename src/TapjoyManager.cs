/*
 * Runs a Tapjoy offerwall flow and sends analytics events through the Tapjoy Unity SDK.
 * ShowOfferwall stores a callback and starts a state machine held in _state. The steps are:
 * request content for the offerwall_unit placement, show it, fetch the currency balance when it is
 * dismissed, spend all of it, and report the spent amount. Each SDK handler acts only in its own
 * state, and every ending calls the callback and returns to None. Init must run before the
 * tracking methods, which read UserService. The tracking helpers keep a record in PlayerPrefs of
 * which tutorial steps, premium trader counts and coin thresholds were already reported, so each
 * is sent only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using IXNETEC.Business;
using IXNETEC.Services;
using TJ = TapjoyUnity;

public class TapjoyManager : MonoBehaviour
{
    public string output = string.Empty;
    public bool viewIsShowing;
    /// <summary>
    /// HandleConnectSuccess sets this to true; no code in this class sets it back to false.
    /// </summary>
    public bool isConnected;

    public TJ.TJPlacement offerwallPlacement;
    public bool shouldPreload;
    public bool contentIsReadyForPlacement;

    /// <summary>
    /// Holds which SDK answer the current offerwall run is waiting for. Every handler checks it
    /// first, so answers that come out of order, or when no run is in progress, are ignored.
    /// </summary>
    private TapjoyOfferwallState _state;
    /// <summary>
    /// Result callback of the latest ShowOfferwall call. It gets 0 as the amount on every failure
    /// and the spent currency on Success.
    /// </summary>
    private System.Action<TapjoyOfferwallResult, int> _cb;
    /// <summary>
    /// Tutorial events already sent or found flagged in this session, so repeats skip the
    /// PlayerPrefs work. It is created on first use, and only its keys matter.
    /// </summary>
    private Dictionary<string, int> _tutorialCheckDict;
    /// <summary>
    /// Per world map id, the next coin threshold still to report, or -1 once every threshold has
    /// been reported; PlayerNextCoinReachDict fills it.
    /// </summary>
    private Dictionary<int, long> _playerReachCoinDict;

    /// <summary>
    /// Coin thresholds in ascending order. Each value is part of the PlayerPrefs key
    /// reach_{value}_{mapId} and of the sent event name, so changing a value means saved progress
    /// for it is no longer found.
    /// </summary>
    private readonly long[] ReachCoinValues = new long[] { 
        1000000, 1000000000, 1000000000000, 10000000000000, 100000000000000 };

    private enum TapjoyOfferwallState
    {
        None,
        RequestContent,
        ShowWall,
        GetCurrencyBalance,
        SpendBalance,
        Finished
    }

    public UserService UserService { get; protected set; }

    /// <summary>
    /// Must run before any tracking method, since all of them read UserService. It also hands the
    /// service two of those methods as callbacks.
    /// </summary>
    public void Init(UserService userService)
    {
        UserService = userService;
        UserService.TapjoyTrackEventOnceCB = TrackTutorialEventOnce;
        UserService.TapjoyLogPlayerReachCoinCB = LogPlayerReachCoin;
    }

    // Runs again each time the object is enabled, since OnDisable removes the handlers.
    void OnEnable()
    {
        TJ.Tapjoy.OnConnectSuccess += HandleConnectSuccess;
        TJ.Tapjoy.OnConnectFailure += HandleConnectFailure;
        TJ.TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
        TJ.TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
        TJ.TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
        TJ.Tapjoy.OnGetCurrencyBalanceResponse += OnGetCurrencyBalanceResponseHandler;
        TJ.Tapjoy.OnGetCurrencyBalanceResponseFailure += OnGetCurrencyBalanceResponseFailureHandler;
        TJ.Tapjoy.OnSpendCurrencyResponse += OnSpendCurrencyResponseHandler;
        TJ.Tapjoy.OnSpendCurrencyResponseFailure += OnSpendCurrencyResponseFailureHandler;

        // The placement is created only if none was assigned. Every placement handler compares
        // against the name offerwall_unit.
        if (offerwallPlacement == null)
        {
            offerwallPlacement = TJ.TJPlacement.CreatePlacement("offerwall_unit");
        }
    }

    /// <summary>
    /// Starts an offerwall run. The SDK handlers later pass the outcome to the callback:
    /// LoadWallFail, GetCurrencyFail, SpendCurrencyFail, or Success with the spent amount.
    /// </summary>
    public void ShowOfferwall(System.Action<TapjoyOfferwallResult, int> callback)
    {
        _cb = callback;

        if (offerwallPlacement == null)
        {
            offerwallPlacement = TJ.TJPlacement.CreatePlacement("offerwall_unit");
        }

        // The state is set before the request so that the request handlers, which check it, accept
        // the answer.
        _state = TapjoyOfferwallState.RequestContent;
        offerwallPlacement.RequestContent();
    }

    void OnDisable()
    {
        TJ.Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
        TJ.Tapjoy.OnConnectFailure -= HandleConnectFailure;
        TJ.TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
        TJ.TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
        TJ.TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
        TJ.Tapjoy.OnGetCurrencyBalanceResponse -= OnGetCurrencyBalanceResponseHandler;
        TJ.Tapjoy.OnGetCurrencyBalanceResponseFailure -= OnGetCurrencyBalanceResponseFailureHandler;
        TJ.Tapjoy.OnSpendCurrencyResponse -= OnSpendCurrencyResponseHandler;
        TJ.Tapjoy.OnSpendCurrencyResponseFailure -= OnSpendCurrencyResponseFailureHandler;
    }

    public void HandleConnectSuccess()
    {
        Debug.Log("C#: Handle Connect Success");
        isConnected = true;
    }

    public void HandleConnectFailure()
    {
        Debug.Log("C#: Handle Connect Failure");
    }

    #region TJPlacement HelperCallback
    public void HandleViewWillOpen(int viewType)
    {
        Debug.Log("C#: HandleViewWillOpen, viewType: " + viewType);
    }

    public void HandleViewDidOpen(int viewType)
    {
        Debug.Log("C#: HandleViewDidOpen, viewType: " + viewType);
        viewIsShowing = true;
    }

    public void HandleViewWillClose(int viewType)
    {
        Debug.Log("C#: HandleViewWillClose, viewType: " + viewType);
    }

    public void HandleViewDidClose(int viewType)
    {
        Debug.Log("C#: HandleViewDidClose, viewType: " + viewType);
        viewIsShowing = false;
    }
    #endregion

    #region TJPlacement Callback
    public void HandlePlacementRequestSuccess(TJ.TJPlacement placement)
    {
        // Another placement's answer leaves the state at RequestContent and calls nothing back.
        if (_state == TapjoyOfferwallState.RequestContent && placement.GetName() == "offerwall_unit")
        {
            // If there is no content to show, the run ends with LoadWallFail and an amount of 0.
            if (placement.IsContentAvailable())
            {
                _state = TapjoyOfferwallState.ShowWall;
                placement.ShowContent();
            }
            else
            {
                _state = TapjoyOfferwallState.None;
                _cb(TapjoyOfferwallResult.LoadWallFail, 0);
            }
        }
    }

    public void HandlePlacementRequestFailure(TJ.TJPlacement placement, string error)
    {
        if (_state == TapjoyOfferwallState.RequestContent && placement.GetName() == "offerwall_unit")
        {
            _state = TapjoyOfferwallState.None;
            _cb(TapjoyOfferwallResult.LoadWallFail, 0);
        }
    }

    /// <summary>
    /// The offerwall's dismiss during a run moves on to fetching the balance; any other is ignored.
    /// </summary>
    public void HandlePlacementContentDismiss(TJ.TJPlacement placement)
    {
        if (_state == TapjoyOfferwallState.ShowWall && placement.GetName() == "offerwall_unit")
        {
            _state = TapjoyOfferwallState.GetCurrencyBalance;
            contentIsReadyForPlacement = false;
            TJ.Tapjoy.GetCurrencyBalance();
        }
    }

    public void OnGetCurrencyBalanceResponseFailureHandler(string errorMessage)
    {
        if (_state == TapjoyOfferwallState.GetCurrencyBalance)
        {
            _state = TapjoyOfferwallState.None;
            _cb(TapjoyOfferwallResult.GetCurrencyFail, 0);
        }
    }

    /// <summary>
    /// Saves the fetched balance to PlayerPrefs, then spends all of it. For a balance of 25 the
    /// spend request is 25, and a successful spend later reports 25.
    /// </summary>
    public void OnGetCurrencyBalanceResponseHandler(string currencyName, int balance)
    {
        if (_state == TapjoyOfferwallState.GetCurrencyBalance)
        {
            PlayerPrefs.SetInt("TapjoySpendBalance", balance);
            PlayerPrefs.Save();

            _state = TapjoyOfferwallState.SpendBalance;
            TJ.Tapjoy.SpendCurrency(balance);
        }
    }

    public void OnSpendCurrencyResponseFailureHandler(string errorMessage)
    {
        if (_state == TapjoyOfferwallState.SpendBalance)
        {
            _cb(TapjoyOfferwallResult.SpendCurrencyFail, 0);
            _state = TapjoyOfferwallState.None;
        }
    }

    /// <summary>
    /// Reports the amount saved when the balance was fetched, not the balance argument, and zeroes
    /// the saved amount before calling back.
    /// </summary>
    public void OnSpendCurrencyResponseHandler(string currencyName, int balance)
    {
        if (_state == TapjoyOfferwallState.SpendBalance)
        {
            int value = PlayerPrefs.GetInt("TapjoySpendBalance");
            PlayerPrefs.SetInt("TapjoySpendBalance", 0);
            PlayerPrefs.Save();

            _cb(TapjoyOfferwallResult.Success, value);
            _state = TapjoyOfferwallState.None;
        }
    }
    #endregion

    #region Track Event
    public void TrackEvent(string eventName)
    {
        TJ.Tapjoy.TrackEvent(eventName, 1);
    }

    /// <summary>
    /// Sends a tutorial event only once, keeping the record in PlayerPrefs. Nothing is sent after
    /// the final tutorial is finished: SpookyIndexResultDialog on world map 3, FinishDialog on any
    /// other map. Otherwise the session dictionary is checked, then the saved flag string. A value
    /// of 0 or less marks the step as done without sending it.
    /// </summary>
    public void TrackTutorialEventOnce(string eventName, int value = 1)
    {
        int currentWorldMapId = UserService.GetCurrentWorldMapId();
        if (currentWorldMapId == 3)
        {
            if (UserService.IsTutorialFinished("SpookyIndexResultDialog"))
            {
                return;
            }
        }
        else if (UserService.IsTutorialFinished("FinishDialog"))
        {
            return;
        }

        if (_tutorialCheckDict == null)
        {
            _tutorialCheckDict = new Dictionary<string, int>();
        }

        if (_tutorialCheckDict.ContainsKey(eventName))
        {
            return;
        }

        // Unlisted names all get index 0 and share the first character's flag, so the first one
        // handled blocks the rest.
        int prefIndex = TapjoyEvent.GetPrefIndexByTapEvent(eventName);
        if (!PlayerPrefs.HasKey("tapjoy_tutorial_flags"))
        {
            PlayerPrefs.SetString("tapjoy_tutorial_flags", "0");
        }

        string flags = PlayerPrefs.GetString("tapjoy_tutorial_flags");
        // Pads the string with '0' so the index exists: a saved "0" with index 5 becomes "000000".
        // The padding is saved only together with the new flag below.
        if (flags.Length < prefIndex + 1)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(flags);
            for (int i = flags.Length; i < prefIndex + 1; i++)
            {
                sb.Append("0");
            }
            flags = sb.ToString();
        }
        if (flags[prefIndex] == '1')
        {
            if (!_tutorialCheckDict.ContainsKey(eventName))
            {
                _tutorialCheckDict.Add(eventName, 1);
            }
            return;
        }

        if (value > 0)
        {
            TrackEvent(eventName);
        }

        // Replaces the one character at the index; for index 5, "000000" becomes "000001".
        flags = new StringBuilder(flags).Remove(prefIndex, 1).Insert(prefIndex, "1").ToString();

        PlayerPrefs.SetString("tapjoy_tutorial_flags", flags);
        PlayerPrefs.Save();

        if (!_tutorialCheckDict.ContainsKey(eventName))
        {
            _tutorialCheckDict.Add(eventName, 1);
        }
    }

    /// <summary>
    /// True for watch-ads mail when the user has not paid, and for any GemDrop mail regardless of
    /// the user.
    /// </summary>
    public bool TrackMailType(Mail mail)
    {
        if (mail.WatchAds && !UserService.UserStats.Paid)
        {
            return true;
        }
        else if (mail.MailType == "GemDrop")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Picks the event name prefix from the mail type and from whether a watch-ads offer applies to
    /// this user. A GemDrop mail gives mail_watchvideogem_ to a user who has not paid and mail_gem_
    /// to one who has. A null mail, or any other mail type, gives mail_other_.
    /// </summary>
    public string GetMailEventPrefix(Mail mail)
    {
        if (mail != null)
        {
            if (mail.WatchAds && !UserService.UserStats.Paid)
            {
                if (mail.MailType == "GemDrop")
                {
                    return "mail_watchvideogem_";
                }
                else if (mail.MailType == "AutomatedTrading"
                    || mail.MailType == "MajorTrade")
                {
                    return "mail_watchvideobonus_";
                }
            }
            else if (!mail.WatchAds || UserService.UserStats.Paid)
            {
                if (mail.MailType == "GemDrop")
                {
                    return "mail_gem_";
                }
                else if (mail.MailType == "AutomatedTrading"
                    || mail.MailType == "MajorTrade")
                {
                    return "mail_videobonus_";
                }
            }
        }
        return "mail_other_";
    }

    /// <summary>
    /// Sends one event when the number of owned Premium traders reaches a new high of 3 or more.
    /// Only the current count is reported, so going from 3 to 5 between calls sends ..._005 and
    /// never ..._004. The saved count is only ever raised.
    /// </summary>
    public void TrackPremiumUniqueTraderEvent()
    {
        int currNumPremium = UserService.OwnedUserTraderList.Count(x => x.Trader.TraderGrade == "Premium");

        if (currNumPremium >= 3)
        {
            int lastRecorded = PlayerPrefs.GetInt("tapjoy_unique_premium_trader_count");
            if (currNumPremium > lastRecorded)
            {
                TrackEvent(string.Format(TapjoyEvent.get_premium_unique_trader_nnn,
                    currNumPremium.ToString("000")));
                PlayerPrefs.SetInt("tapjoy_unique_premium_trader_count", currNumPremium);
                PlayerPrefs.Save();
            }
        }
    }

    public void LogUnlockWorldMapEvent(string location)
    {
        TrackEvent(string.Format("reach_{0}_unlock", location.ToLower()));
    }

    public void LogGetDecoration(Decoration decoration)
    {
        // Only gem-priced decorations are reported; a null decoration sends nothing.
        if (decoration != null && decoration.CurrencyType == "Gem")
        {
            TrackEvent(string.Format("get_decoration_{0}", decoration.DecorationId));
        }
    }

    public void LogGetPlayerCustom(PlayerCustom playerCustom)
    {
        if (playerCustom.UnlockType == "Gem")
        {
            TrackEvent(string.Format("get_customization_{0}", playerCustom.PlayerCustomId));
        }
    }

    /// <summary>
    /// Built once from PlayerPrefs on first read. For each world map, the thresholds are scanned
    /// from highest to lowest. The first one with a saved flag makes the next one up the target, or
    /// -1 if it was the highest. A map with no flags starts at 1000000. For example, flags for
    /// 1000000 and 1000000000 on map 2 give map 2 the target 1000000000000. Maps not yet in
    /// UserWorldMapDictionary at that moment get no entry.
    /// </summary>
    public Dictionary<int, long> PlayerNextCoinReachDict
    {
        get
        {
            if (_playerReachCoinDict == null)
            {
                _playerReachCoinDict = new Dictionary<int, long>();
                foreach (var uwm in UserService.UserWorldMapDictionary.Values)
                {
                    _playerReachCoinDict[uwm.WorldMapId] = ReachCoinValues[0];
                    for (int i = ReachCoinValues.Length - 1; i >= 0; i--)
                    {
                        if (PlayerPrefs.GetInt(GetPlayerReachCoinPrefKey(ReachCoinValues[i], uwm.WorldMapId)) > 0)
                        {
                            int nextIndex = i + 1;
                            if (nextIndex >= ReachCoinValues.Length)
                            {
                                _playerReachCoinDict[uwm.WorldMapId] = -1;
                            }
                            else
                            {
                                _playerReachCoinDict[uwm.WorldMapId] = ReachCoinValues[nextIndex];
                            }

                            break;
                        }
                    }
                }
            }

            return _playerReachCoinDict;
        }
    }

    private bool HasReachedNextCoin(long amount, int worldMapId)
    {
        // A map with no entry, or with -1, never counts as reached. The amount must be strictly
        // greater, so exactly 1000000 does not pass a target of 1000000.
        if (PlayerNextCoinReachDict.ContainsKey(worldMapId))
        {
            if (PlayerNextCoinReachDict[worldMapId] == -1)
            {
                return false;
            }

            if (amount > PlayerNextCoinReachDict[worldMapId])
            {
                return true;
            }
        }

        return false;
    }

    private string GetPlayerReachCoinPrefKey(long value, int worldMapId)
    {
        return string.Format("reach_{0}_{1}", value, worldMapId);
    }

    /// <summary>
    /// Records and reports at most one threshold per call, then raises the target by one step. An
    /// amount of 5000000000000 with a target of 1000000 reports only 1000000 and sets the target to
    /// 1000000000; later calls catch up one threshold at a time. If the world map is not found,
    /// nothing is saved and the target stays the same.
    /// </summary>
    public void LogPlayerReachCoin(long amount, int worldMapId)
    {
        if (HasReachedNextCoin(amount, worldMapId))
        {
            WorldMap wm = UserService.GetWorldMap(worldMapId);
            if (wm != null)
            {
                PlayerPrefs.SetInt(GetPlayerReachCoinPrefKey(PlayerNextCoinReachDict[worldMapId], worldMapId), 1);
                Debug.Log("Set Key: " + Array.IndexOf(ReachCoinValues, PlayerNextCoinReachDict[worldMapId]));
                PlayerPrefs.Save();

                // The event name uses the threshold and the lowercased location, while the saved
                // key uses the map id.
                TrackEvent(string.Format("reach_{0}_{1}", PlayerNextCoinReachDict[worldMapId], wm.Location.ToLower()));
                int nextNextIndex = Array.IndexOf(ReachCoinValues, PlayerNextCoinReachDict[worldMapId]) + 1;
                // Array.IndexOf returns -1 for a value not in the array, which makes the next
                // index 0. That case, like passing the highest threshold, marks the map as done
                // with -1.
                if (nextNextIndex >= ReachCoinValues.Length || nextNextIndex == 0)
                {
                    PlayerNextCoinReachDict[worldMapId] = -1;
                }
                else
                {
                    PlayerNextCoinReachDict[worldMapId] = ReachCoinValues[nextNextIndex];
                }
            }
        }
    }
    #endregion
}
