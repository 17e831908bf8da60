/*
 * Renders one region row on the world map and reports button presses back to its owner. Init first
 * resets every button and label, then chooses what to show. The current region shows only its
 * assets, and an owned region shows Travel. An unowned region shows an unlock description plus
 * either Unlock or Locked, depending on its requirement and the coins held in the paying region.
 * Each button handler passes this view and a fixed index to the callback given to Init.
 */
using UnityEngine.UI;
using UnityEngine;
using IXNETEC.Business;
using IXNETEC.Views;
using System;

namespace IXNETEC.Views {
	public class WorldMapElementView : BaseElementView {
		/// <summary>
		/// These indices are passed to the callback so the owner can tell which of the three
		/// buttons was pressed.
		/// </summary>
		public const int BtnUnlockIndex = 0;
		public const int BtnTravelIndex = 1;
		public const int BtnLockedIndex = 2;

		public Text TextRegion;
		public Image ImageRegion;


		public Image ImageTotalCurrency;
		public Text TextTotalCurrency;
		public Button BtnTravel;

		public Button BtnUnlock;
		public Image ImageUnlockCurrency;
		public Text TextUnlockCurrency;

		public Button BtnLocked;
		public Image ImageLockedCurrency;
		public Text TextLockedCurrency;

		public Image ImageAssetsBg;
		public Text TextTotalAsset;

		public Text TextUnlockDescription;

		private Action<WorldMapElementView, int> _cb;
		private UserWorldMap _userWorldMap;
		
		public WorldMapElementView () : base () {}

		public void Init (UserWorldMap uwm, Action<WorldMapElementView, int> cb) {
			_userWorldMap = uwm;
			ImageRegion.sprite = ViewManager.UIAtlas.GetSprite(_userWorldMap.WorldMap.IconName);
			TextRegion.text = UserService.GetTranslatedMessage(_userWorldMap.WorldMap.DisplayName);
			TextTotalCurrency.text = Converters.ShortenNumberText(_userWorldMap.UserCoin);
			_cb = cb;

			// All three buttons are hidden first, so re-running Init on a reused element leaves at
			// most one of them visible.
			BtnTravel.gameObject.SetActive(false);
			BtnUnlock.gameObject.SetActive(false);
			BtnLocked.gameObject.SetActive(false);

			Sprite sprite = ViewManager.UIAtlas.GetSprite(_userWorldMap.WorldMap.CoinIconSpriteName);
			if (sprite != null) {
				ImageTotalCurrency.sprite = sprite;
				ImageTotalCurrency.gameObject.SetActive(true);
			} else {
				ImageTotalCurrency.gameObject.SetActive(false);
			}

			ImageAssetsBg.gameObject.SetActive(true);
			TextTotalAsset.gameObject.SetActive(true);
			TextUnlockDescription.gameObject.SetActive(false);

			// The current region shows no button at all; only other regions get Travel, Unlock or
			// Locked.
			if (_userWorldMap.WorldMapId != UserService.GetCurrentWorldMapId()) {
				if (_userWorldMap.IsOwned) {
					BtnTravel.gameObject.SetActive(true);
				} else {
					ImageAssetsBg.gameObject.SetActive(false);
					TextTotalAsset.gameObject.SetActive(false);
					TextUnlockDescription.gameObject.SetActive(true);

					TextUnlockDescription.text = string.Format(UserService.GetTranslatedMessage("Unlock requires {0} coins from the {1} office."), Converters.ShortenNumberText(_userWorldMap.WorldMap.UnlockAmount), UserService.GetTranslatedMessage(UserService.GetWorldMap(_userWorldMap.WorldMap.UnlockByWorldMapIdCurrency).DisplayName));

					// A Locked requirement always shows the Locked button, whatever coins are
					// held, and clears the total-currency text. Requirement values other than
					// Locked and Coin show no button.
					if (_userWorldMap.WorldMap.UnlockRequirement == "Locked") {
						TextTotalCurrency.text = string.Empty;
						BtnLocked.gameObject.SetActive(true);
						TextLockedCurrency.text = Converters.ShortenNumberText(_userWorldMap.WorldMap.UnlockAmount);
						ImageLockedCurrency.sprite = ViewManager.UIAtlas.GetSprite (UserService.GetCoinIconName(_userWorldMap.WorldMap.UnlockByWorldMapIdCurrency));
					} else if (_userWorldMap.WorldMap.UnlockRequirement == "Coin") {
						long userCoin = UserService.GetUserCoinByWorldId(_userWorldMap.WorldMap.UnlockByWorldMapIdCurrency);
						// Coins are counted in the region given by UnlockByWorldMapIdCurrency, not
						// in this one. With an UnlockAmount of 1000, holding 1000 shows Unlock and
						// holding 999 shows Locked.
						if (userCoin >= _userWorldMap.WorldMap.UnlockAmount) {
							BtnUnlock.gameObject.SetActive(true);
							TextUnlockCurrency.text = Converters.ShortenNumberText(_userWorldMap.WorldMap.UnlockAmount);
							ImageUnlockCurrency.sprite = ViewManager.UIAtlas.GetSprite (UserService.GetCoinIconName(_userWorldMap.WorldMap.UnlockByWorldMapIdCurrency));
						} else {
							BtnLocked.gameObject.SetActive(true);
							TextLockedCurrency.text = Converters.ShortenNumberText(_userWorldMap.WorldMap.UnlockAmount);
							ImageLockedCurrency.sprite = ViewManager.UIAtlas.GetSprite (UserService.GetCoinIconName(_userWorldMap.WorldMap.UnlockByWorldMapIdCurrency));
						}
					}
				}
			}

			// Hidden regions are still fully initialized and are deactivated only at the end.
			if (_userWorldMap.WorldMap.IsHidden) {
				gameObject.SetActive(false);
			}

			UpdateTranslateText();
		}

		public UserWorldMap GetUserWorldMap () {
			return _userWorldMap;
		}

		public void BtnUnlockClick () {
			SoundManager.PlayButtonGeneral();
			if (_cb != null) {
				_cb(this, BtnUnlockIndex);
			}
		}

		public void BtnTravelClick () {
			SoundManager.PlayButtonGeneral();
			if (_cb != null) {
				_cb(this, BtnTravelIndex);
			}
		}

		public void BtnLockedClick () {
			SoundManager.PlayButtonGeneral();
			if (_cb != null) {
				_cb(this, BtnLockedIndex);
			}
		}
	}
}
