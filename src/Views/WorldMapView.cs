/*
 * Runs the world map panel: a list of region rows, plus one plane marker per available investor
 * that moves between region flags. Init builds the rows and the flag lookup once. Each call after
 * that refreshes the rows, creates any missing markers and hides the office-preparing panel. Every
 * frame, Update repositions each plane from its investor's cooldown progress and shows a header
 * for the investor with the least remaining time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using IXNETEC;
using IXNETEC.Business;
using System;

namespace IXNETEC.Views {
	public class WorldMapView : BasePanelView {

		public Image ImageHeader;
		public Image ImageInvestorHead;
		public Text TextDestinationPlace;
		public Text TextRemainTime;
		public Text TextTotalCurrency;

		public LayoutGroup Grid;
		public GameObject WorldElementPrefab;
		public FlagObject[] FlagList;
		
		public Image ImageMap;
		public GameObject PlaneViewPrefab;

		public GameObject OfficePreparingPanel;

		/// <summary>
		/// These values match world map ids, which lets flags be looked up by id and lets the
		/// unlock callback compare a region's id with Japan or Spooky.
		/// </summary>
		public enum FlagIndex {
			Us = 1,
			Japan = 2,
			Spooky = 3,
			Egypt = 4,
		}

		[Serializable]
		public class FlagObject {
			public FlagIndex Name;
			public Image Flag;
		}

		private List<WorldMapElementView> _elementList;
		private Dictionary<int, Image> _worldMapIdToFlagDictionary;
		private bool _init = false;

		private Dictionary<int, WorldMapPlaneView> _imgPlaneDictionary;

		public WorldMapView () : base () {}
		
		public void Init () {
			List<int> idList = UserService.GetOrderedUserWorldMapId();

			// Rows are created only on the first Init, using the id count at that time. Later
			// calls reuse them, and UpdateElementList indexes them by position in the id list.
			if (!_init) {

				_elementList = new List<WorldMapElementView>();
				int count = idList.Count;
				for (int i = 0; i < count; i++) {
					var element = Instantiate(WorldElementPrefab);
					element.transform.SetParent(Grid.transform);
					element.transform.localScale = Vector3.one;
					_elementList.Add(element.GetComponent<WorldMapElementView>());
				}

				_worldMapIdToFlagDictionary = new Dictionary<int, Image>();
				foreach (FlagObject f in FlagList) {
					_worldMapIdToFlagDictionary[(int)f.Name] = f.Flag;
				}
				_init = true;
			}
			UpdateElementList(idList);

			//Init Plane 
			InitPlane();

			OfficePreparingPanel.gameObject.SetActive(false);

			UpdateTranslateText ();
		}

		private void InitPlane () {
			if (_imgPlaneDictionary == null) {
				_imgPlaneDictionary = new Dictionary<int, WorldMapPlaneView>();
			}
			List<int> idList = UserService.AvailUserInvestorIdList;
			// Markers are only ever added, never removed, and only when the investor list is
			// longer than the dictionary.
			if (idList.Count > _imgPlaneDictionary.Count) {
				for (int i  = 0; i < idList.Count; i++) {
					if (!_imgPlaneDictionary.ContainsKey(idList[i])) {
						var plane = Instantiate(PlaneViewPrefab);
						plane.transform.SetParent(ImageMap.transform);
						plane.transform.localScale = Vector3.one;
						_imgPlaneDictionary[idList[i]] = plane.GetComponent<WorldMapPlaneView>();
					}
				}
			}
			UpdatePlaneLocation ();
		}

		private void UpdatePlaneLocation () {
			UserInvestor ui = null;
			float minTime = float.MaxValue;
			List<int> idList = UserService.AvailUserInvestorIdList;
			for (int i = 0; i < idList.Count; i++) {
				UserInvestor uiLoc = UserService.GetUserInvestor(idList[i]);
				WorldMapPlaneView wmpv = _imgPlaneDictionary[uiLoc.InvestorId];
				//Update Coming Investor
				if (uiLoc.ActionType == "Cooldown") {
					if (uiLoc.ActionRemainTime < minTime) {
						ui = uiLoc;
						minTime = uiLoc.ActionRemainTime;
					}

					// Progress runs from 0 at the start of cooldown to 1 when it ends; 30 s
					// remaining out of 120 gives 0.75.
					float userProgress = 1f - uiLoc.ActionRemainTime / uiLoc.OrgCoolDownTime;
					InvestorLocationData prv = null;
					InvestorLocationData nxt = null;
					// The scan stops at the first location whose Ratio reaches the progress, and
					// prv holds the location just before it. If none reaches it, nxt stays null
					// and the marker is not moved.
					for (int j = 0; j < uiLoc.InvestorLocationDataList.Count; j++) {
						if (uiLoc.InvestorLocationDataList[j].Ratio >= userProgress) {
							nxt = uiLoc.InvestorLocationDataList[j];
							break;
						}
						prv = uiLoc.InvestorLocationDataList[j];
					}
					if (nxt != null) {
						if (prv == null) {
							Image nxtimg = _worldMapIdToFlagDictionary[nxt.WorldMapId];
							wmpv.RectTransform.anchoredPosition = nxtimg.rectTransform.anchoredPosition;
							wmpv.ImageDot.rectTransform.SetWidth(0f);
						} else {
							Image nxtimg = _worldMapIdToFlagDictionary[nxt.WorldMapId];
							Image prvimg = _worldMapIdToFlagDictionary[prv.WorldMapId];

							// From prv to nxt
							Vector2 dest = nxtimg.rectTransform.anchoredPosition - prvimg.rectTransform.anchoredPosition;
							// Vector2.Angle is unsigned, so the angle is negated when the path
							// points upward, which makes the marker rotate the correct way.
							float angle = Vector2.Angle(Vector2.left, dest);
							if (dest.y > 0) {
								angle = - angle;
							}
							wmpv.RectTransform.localRotation = Quaternion.AngleAxis (angle, Vector3.forward);

							//Calculate location
							//From curRatio[0, 1] to targetRatio[0, 1]
							float userRatio = (userProgress - prv.Ratio) / (nxt.Ratio - prv.Ratio);
							dest = dest * userRatio;

							Vector2 loc = prvimg.rectTransform.anchoredPosition + dest;
							wmpv.RectTransform.anchoredPosition = loc;

							Vector2 dis = nxtimg.rectTransform.anchoredPosition - loc;
							wmpv.ImageDot.rectTransform.SetWidth(dis.magnitude);
						}
					}
				} else {
					// An investor that is not cooling down sits on its target flag with no trail.
					Image nxtimg = _worldMapIdToFlagDictionary[uiLoc.TargetWorldMapId];
					wmpv.RectTransform.anchoredPosition = nxtimg.rectTransform.anchoredPosition;
					wmpv.ImageDot.rectTransform.SetWidth(0f); 
				}
			}
			UpdateComingInvestor(ui);
		}

		/// <summary>
		/// With no investor in Cooldown the header is hidden; otherwise it shows the soonest
		/// investor's icon, destination and remaining time.
		/// </summary>
		private void UpdateComingInvestor (UserInvestor ui) {
			if (ui == null) {
				ImageHeader.gameObject.SetActive(false);
			} else {
				ImageHeader.gameObject.SetActive(true);
				ImageInvestorHead.sprite = ViewManager.MapAtlas.GetSprite ( ui.DisplayIconStr );
				WorldMap wm = UserService.GetWorldMap(ui.TargetWorldMapId);
				TextDestinationPlace.text = UserService.GetTranslatedMessage(wm.DisplayName);
				TextRemainTime.text = Converters.UnitTimerText( (int) ui.ActionRemainTime, true, 2);
			}
		}

		void Update () {
			UpdatePlaneLocation();
		}

		private void UpdateElementList (List<int> idList) {
			int count = idList.Count;
			for (int i = 0; i < count; i++) {
				_elementList[i].Init(UserService.GetUserWorldMap(idList[i]), ElementViewCallback);
			}
		}

		private void ElementViewCallback(WorldMapElementView wmev, int clickedBtnIndex) {
			if (clickedBtnIndex == WorldMapElementView.BtnUnlockIndex) {
				if (wmev != null && wmev.GetUserWorldMap() != null) {
					UserService.UnlockWorldMap (wmev.GetUserWorldMap());
					TapjoyManager.LogUnlockWorldMapEvent(wmev.GetUserWorldMap().WorldMap.Location);
					ViewManager.ChangeWorldMap ();
					OnCloseBtnClick ();

					// The Japan or Spooky start tutorial begins only when that region is unlocked,
					// WorldMapButton is already finished and the start tutorial itself is not.
					if (UserService.IsTutorialFinished("WorldMapButton") && UserService.IsTutorialFinished("JapanStartDialog") == false && wmev.GetUserWorldMap().WorldMapId == (int)FlagIndex.Japan) {
						UserService.CheckStartTutorial("JapanStartDialog");
					}
					if (UserService.IsTutorialFinished("WorldMapButton") && UserService.IsTutorialFinished("SpookyStartDialog") == false && wmev.GetUserWorldMap().WorldMapId == (int)FlagIndex.Spooky) {
						UserService.CheckStartTutorial("SpookyStartDialog");
					}
				}
			} else if (clickedBtnIndex == WorldMapElementView.BtnTravelIndex) {
				if (wmev != null && wmev.GetUserWorldMap() != null) {
					UserService.TravelToNewMap (wmev.GetUserWorldMap(), true);
					ViewManager.ChangeWorldMap ();
					OnCloseBtnClick ();
				}
			} else if (clickedBtnIndex == WorldMapElementView.BtnLockedIndex) {
				// The Locked button covers two cases. A Locked requirement opens the preparing
				// panel, and too few coins shows an alert.
				if (wmev.GetUserWorldMap().WorldMap.UnlockRequirement == "Locked") {
					OfficePreparingPanel.gameObject.SetActive(true);
				} else {
					ViewManager.AlertPanelView.Show(true);
					ViewManager.AlertPanelView.Init("Not enough coins to unlock");
				}
			}
		}
		
		public void OnCloseBtnClick () {
			SoundManager.PlayButtonGeneral();

			// While the preparing panel is open, a press only dismisses it; the map closes on the
			// next press.
			if (OfficePreparingPanel.gameObject.activeSelf) {
				OfficePreparingPanel.gameObject.SetActive(false);
			} else {
				Close(true);
			}
		}
		
		public override void Close (bool transition = true) {
			base.Close(transition);
		}
	}
}
