/*
 * Shows the daily bonus calendar for one bonus group, plus a countdown until it expires. Init
 * rebuilds one tile per day of the current group, each wired to ClaimDailyBonus. It also starts a
 * once-per-second countdown coroutine unless one is already running. In claim mode the current
 * tile calls ClaimDailyBonus after its animation; that method claims through UserService, opens
 * the matching reward panel and closes this one. The _isCountdown flag is shared by Init, the
 * coroutine and both close paths: clearing it ends the coroutine and lets the next Init start a
 * new one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Melsatra;
using DG.Tweening;
using System.Linq.Expressions;
using IXNETEC.Common;
using IXNETEC.Common.LangResources;
using IXNETEC.Business;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

namespace IXNETEC.Views
{
    public class DailyBonusPanelView : BasePanelView
    {
        public GameObject DailyBonusElementPrefab;
        public GameObject Grid;
        public Text TextExpireCountDown;
        public Button CloseButton;

        private const int OneDayInSecond = 86400;
        private int _countdown;
        private bool _isCountdown;
        private List<DailyBonusElementView> _elementList;
        private long _lastRemainTime;

        /// <summary>
        /// The close button is hidden in claim mode because the panel closes itself after the claim
        /// callback. A null dailyBonus falls back to the first bonus from UserService.
        /// </summary>
        public void Init(DailyBonus dailyBonus, bool isClaim)
        {
            CloseButton.gameObject.SetActive(!isClaim);
            DailyBonus currentDailyBonus = dailyBonus;
            if(currentDailyBonus == null)
            {
                currentDailyBonus = UserService.GetFirstDailyBonus();
            }
            // Without the bonus timestamp nothing is rebuilt, and any previous tiles stay as they
            // were.
            if (UserService.GotDailyBonusTimestamp)
            {
                // Old tiles are both dropped from the list and destroyed under Grid, so repeated
                // Init calls don't stack tiles.
                ElementList.Clear();
                foreach(Transform child in Grid.transform )
                {
                    Destroy(child.gameObject);
                }
                if (currentDailyBonus != null)
                {
                    // Tiles are created for every bonus sharing the current group id, in ascending
                    // day order, which is also their order under Grid.
                    var dailyBonusList = UserService.DailyBonusList.Where(x => x.GroupId == currentDailyBonus.GroupId).OrderBy(x => x.Day);
                    foreach (var item in dailyBonusList)
                    {
                        DailyBonusElementView element = Instantiate(DailyBonusElementPrefab).GetComponent<DailyBonusElementView>();
                        element.Init(item, currentDailyBonus, ClaimDailyBonus, isClaim);
                        ElementList.Add(element);
                        element.transform.SetParent(Grid.transform);
                    }

                    Resubscribe();
                    // The remaining time is read only when a new countdown starts. The label is
                    // filled right away so it isn't blank during the first second.
                    if (!_isCountdown)
                    {
                        _countdown = UserService.GetDailyBonusRemainingSeconds();
                        TextExpireCountDown.text = Converters.UnitTimerText(_countdown, true, 3);
                        _isCountdown = true;

                        StartCoroutine(Countdown());
                    }
                }
                else
                {
                    Debug.LogError("Daily bonus parameter is null");
                }
            }

        }

        /// <summary>
        /// Decrements and redraws once per second. The label is updated before the check, so the
        /// last text shown is for zero or below, and then the loop ends.
        /// </summary>
        private IEnumerator Countdown()
        {
            while (_isCountdown)
            {
                yield return new WaitForSeconds(1);
                _countdown -= 1;
                TextExpireCountDown.text = Converters.UnitTimerText(_countdown, true, 3);
                if(_countdown <= 0)
                {
                    _isCountdown = false;
                }
            }

        }

        /// <summary>
        /// Created on first access, so Init can clear and fill it without a null check.
        /// </summary>
        private List<DailyBonusElementView> ElementList
        {
            get
            {
                if(_elementList == null)
                {
                    _elementList = new List<DailyBonusElementView>();
                }
                return _elementList;
            }
        }


        /// <summary>
        /// Runs as the tile callback. A day other than the next claimable one returns without
        /// claiming or closing the panel. On success, currency rewards open EarnCurrencyPanelView
        /// with the result's currency and amount, and gems, coins and tokens also play an effect.
        /// </summary>
        public void ClaimDailyBonus(DailyBonus dailyBonus)
        {
            if (dailyBonus.Day != UserService.GetNextClaimableDailyBonus().Day)
            {
                return;
            }
            DailyBonusClaimResult result = UserService.ClaimDailyBonus(dailyBonus);
            if (result.Success)
            {
                switch (result.DailyBonus.RewardType)
                {
                    case "Gem":
                        {
                            EffectManager.MassiveGemEffect();
                            ViewManager.EarnCurrencyPanelView.Init(result.CurrencyType, result.RewardAmount, EarnType.Others);
                            ViewManager.EarnCurrencyPanelView.Show();
                        }
                        break;
                    case "MaxCoin":
                        {
                            EffectManager.MassiveCoinEffect();
                            ViewManager.EarnCurrencyPanelView.Init(result.CurrencyType, result.RewardAmount, EarnType.Others);
                            ViewManager.EarnCurrencyPanelView.Show();
                        }
                        break;
                    case "Learning":
                        {
                            ViewManager.EarnCurrencyPanelView.Init(result.CurrencyType, result.RewardAmount, EarnType.Others);
                            ViewManager.EarnCurrencyPanelView.Show();
                        }
                        break;
                    case "Token":
                        {
                            EffectManager.MassiveTokenEffect();
                            ViewManager.EarnCurrencyPanelView.Init(result.CurrencyType, result.RewardAmount, EarnType.Others);
                            ViewManager.EarnCurrencyPanelView.Show();
                        }
                        break;
                    case "PlayCustom":
                        {
                            // An already owned custom item is shown as a duplicate reward paid in
                            // currency, instead of opening its detail panel.
                            if (result.IsOwned)
                            {
                                ViewManager.EarnCurrencyPanelView.Init(result.CurrencyType,result.RewardAmount, EarnType.DuplicatedEventItem);
                                ViewManager.EarnCurrencyPanelView.Show();
                            }
                            else
                            {
                                ViewManager.PlayerCustomDetailPanelView.Show();
                                ViewManager.PlayerCustomDetailPanelView.Init(UserService.GetPlayerCustom(result.RewardId), false);
                            }
                        }
                        break;
                    case "Skill":
                        {
                            ViewManager.SkillRewardPanelView.Init(result.DailyBonus.RewardId);
                            ViewManager.SkillRewardPanelView.Show();
                        }
                        break;
                    case "Trader":
                        {
                            // Trader reward: raycasting is disabled before the overlay opens.
                            // RewardAmount is passed only when the trader was already owned,
                            // otherwise 0, and the trader menu count is then refreshed.
                            ViewManager.EnableGraphicRaycaster(false);
                            ViewManager.EarnTraderOverlayView.Show();
                            ViewManager.EarnTraderOverlayView.Init(UserService.GetTrader(result.RewardId), 0, 0, result.IsOwned? (int)result.RewardAmount:0, false);
                            ViewManager.TraderMenuPanelView.UpdateTraderCount();
                        }
                        break;
                }
            }
            else
            {
                ViewManager.AlertPanelView.Init("Error.");
                ViewManager.AlertPanelView.Show();
            }
            // Whether the claim succeeded or failed, the countdown stops and the panel closes.
            _isCountdown = false;
            Close();

        }

        public void OnCloseBtnClick()
        {
            _isCountdown = false;
            Close();
        }

        /// <summary>
        /// Only refreshes translated text; Init calls it after rebuilding the tiles.
        /// </summary>
        public void Resubscribe()
        {
            UpdateTranslateText();
        }

        public override void Close(bool transition = true)
        {
            base.Close(transition);
        }

    }
}
