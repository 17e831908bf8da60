using System;
using System.Linq;
using AssemblyCSharp;
using IXNETEC;
using IXNETEC.Business;
using IXNETEC.Services;
using IXNETEC.Views;
using Melsatra;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace Host {
	/// <summary>
	/// The scene as Unity would load it: the game's objects (AddComponent fills them like a loaded prefab), the
	/// assets and prefabs the scene sets into the views, and the Resources root. The first frame runs Start.
	/// </summary>
	public static class Scene {
		public static GameManager Build() {
			GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
			GameData data = SC.Resolve<UserService>().Data;
			ViewManager views = gameManager.ViewManager;
			views.IconAtlas = new SpriteAtlas { name = "IconAtlas" };
			views.MapAtlas = new SpriteAtlas { name = "MapAtlas" };
			views.UIAtlas = new SpriteAtlas { name = "UIAtlas" };
			new GameObject("EventSystem").AddComponent<EventSystem>();
			new GameObject("BuffEffectParent").tag = EffectManager.EffectParentTag;
			new GameObject("TapjoyPlugin").AddComponent<TapjoyPlugin>();

			// The name panel's confirm button starts hidden behind its block; labels of the panels.
			views.InitGamePanelView.ConfirmButton.gameObject.SetActive(false);
			views.StoreProductBundlePanelView.BundleNameText.text = "Special offer";
			Child<Text>(views.iCloudBackupRestorePanelView.gameObject, "Message").text = "A saved game is in iCloud. Restore it?";
			Child<Button>(views.iCloudBackupRestorePanelView.gameObject, "BtnRestore");
			Child<Button>(views.iCloudBackupRestorePanelView.gameObject, "BtnNoThanks");
			// The HUD's bundle offer countdown shows on its button.
			Nest(views.HUDView.BundleOfferButton, views.HUDView.BundleOfferRemainText);

			// The mail panel: each reward's parts in its container; the ad variant's watch button, the other's confirm.
			MailRewardPanelView mail = views.MailRewardPanelView;
			Nest(mail.CurrencyContainer, mail.CurrencyIcon, mail.AmountText);
			Nest(mail.SkillContainer, mail.SkillIcon, mail.SkillText, mail.SkillDurationText);
			Child<Button>(mail.AdsContainer, "WatchButton");
			Child<Button>(mail.NormalContainer, "ConfirmButton");
			Child<Button>(mail.gameObject, "RejectButton");
			Child<Button>(mail.gameObject, "CloseButton");

			// Layout groups the scene puts into the views' fields (the field type is abstract).
			views.StorePanelView.StoreElementGrid = Child<VerticalLayoutGroup>(views.StorePanelView.gameObject, "StoreElementGrid");
			views.DecorationMenuPanelView.DecorationElementGrid = Child<VerticalLayoutGroup>(views.DecorationMenuPanelView.gameObject, "DecorationElementGrid");
			views.WorldMapView.Grid = Child<GridLayoutGroup>(views.WorldMapView.gameObject, "Grid");

			// Element prefabs, kept under an inactive root.
			GameObject prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);
			views.StorePanelView.StoreElementPrefab = Prefab<StoreElementView>(views.StorePanelView.StoreElementPrefab, prefabs).gameObject;
			views.CurrencyStorePanelView.ElementPrefab = Prefab<StoreElementView>(views.CurrencyStorePanelView.ElementPrefab.gameObject, prefabs);
			IndexChartElementView offer = Prefab<IndexChartElementView>(views.IndexChartPanelView.ElementPrefab.gameObject, prefabs);
			views.IndexChartPanelView.ElementPrefab = offer;
			views.DecorationMenuPanelView.DecorationElementPrefab = Prefab<DecorationElementView>(views.DecorationMenuPanelView.DecorationElementPrefab, prefabs).gameObject;
			WorldMapElementView office = Prefab<WorldMapElementView>(views.WorldMapView.WorldElementPrefab, prefabs);
			views.WorldMapView.WorldElementPrefab = office.gameObject;
			WorldMapPlaneView plane = Prefab<WorldMapPlaneView>(views.WorldMapView.PlaneViewPrefab, prefabs);
			views.WorldMapView.PlaneViewPrefab = plane.gameObject;
			DailyBonusElementView day = Prefab<DailyBonusElementView>(views.DailyBonusPanelView.DailyBonusElementPrefab, prefabs);
			day.SpriteRareBg = views.UIAtlas.GetSprite("daily_bonus_rare_bg");
			day.SpriteNormalBg = views.UIAtlas.GetSprite("daily_bonus_normal_bg");
			day.ImageImageTick.sprite = views.UIAtlas.GetSprite("daily_bonus_tick");
			day.TextClaim.text = "Claim";
			views.DailyBonusPanelView.DailyBonusElementPrefab = day.gameObject;

			// Index trading: the parts of a row and of the result/forecast panel inside what the views show and hide; art for the marks.
			Nest(offer.UnlockButton, offer.UnlockCurrenctAmountText, offer.ImageUnlockCurrencyTypeIcon, offer.UnlockButtonBlocker);
			Nest(offer.BuyHighButton, offer.BuyHighButtonAmountText, offer.ImageBuyHighCoinIcon, offer.BuyHighButtonBlocker);
			Nest(offer.BuyLowButton, offer.BuyLowButtonAmountText, offer.ImageBuyLowCoinIcon, offer.BuyLowButtonBlocker);
			Nest(offer.OfferDetails, offer.BuyHighButton, offer.BuyLowButton, offer.MaxLotImage, offer.WaitingImage);
			Nest(offer.WaitingImage, offer.WaitCountdownText);
			Nest(offer.WinBonusContainer, offer.WinBonusText, offer.WinBonusCurrencyTypeIcon);
			Nest(offer.RefreshContainer, offer.CooldownText, offer.RefreshCooldownButton, offer.RefreshCooldownLearningCostText, offer.RefreshCooldownButtonBlocker);
			foreach (Image mark in new[] { offer.UnlockButtonBlocker, offer.BuyHighButtonBlocker, offer.BuyLowButtonBlocker, offer.RefreshCooldownButtonBlocker, offer.MaxLotImage, offer.WaitingImage, offer.SelectedImage }) {
				mark.sprite = views.UIAtlas.GetSprite(mark.name);
			}
			IndexForcastPanelView result = views.IndexForcastPanelView;
			Nest(result.ForcastContainer, result.ForcastTargetPriceText, result.ForcastTargetPriceCurrencyIcon, result.ForcastTargetTimeText, result.ForcastAccuracyText);
			Nest(result.TraderBubble, result.TraderDialogText);
			Nest(result.RecoverContainer, result.RecoverButton, result.RecoverGemText);
			Nest(result.ResultContainer, result.ResultTitleMessageText, result.ResultBuyPriceText, result.ResultBuyPriceCurrencyIcon, result.ResultTargetHighLowText,
				result.ResultTargetPriceText, result.ResultTargetPriceCurrencyIcon, result.ResultBonusTypeText, result.ResultBonusText, result.ResultBonusCurrencyIcon,
				result.BonusContainer, result.InvestText, result.BonusText, result.BonusCurrencyIcon, result.NowText, result.NowTitleText, result.BonusTitleText);
			Nest(result.IndexChart.YellowLineContainer, result.IndexChart.YellowLineText);

			// The world map's flags: one per office, spread over the map.
			views.WorldMapView.FlagList = Enum.GetValues<WorldMapView.FlagIndex>().Select(index => {
				Image flag = Child<Image>(views.WorldMapView.ImageMap.gameObject, "Flag" + index);
				flag.sprite = views.MapAtlas.GetSprite("flag_" + index.ToString().ToLowerInvariant());
				flag.rectTransform.anchoredPosition = new Vector2(-300 + 150 * (int)index, (int)index % 2 * 100);
				return new WorldMapView.FlagObject { Name = index, Flag = flag };
			}).ToArray();
			// The next arrival's parts in the header; each office's cost on its button; the planes' art; the message of an office still being prepared.
			Nest(views.WorldMapView.ImageHeader, views.WorldMapView.ImageInvestorHead, views.WorldMapView.TextDestinationPlace, views.WorldMapView.TextRemainTime);
			Nest(office.BtnUnlock, office.ImageUnlockCurrency, office.TextUnlockCurrency);
			Nest(office.BtnLocked, office.ImageLockedCurrency, office.TextLockedCurrency);
			plane.ImagePlane.sprite = views.MapAtlas.GetSprite("plane");
			Child<Text>(views.WorldMapView.OfficePreparingPanel, "Message").text = "This office is still being prepared.";

			// What's new: the entries of this version.
			WhatsNewElementView entry = Child<WhatsNewElementView>(views.WhatsNewPanelView.Grid, "WhatsNewElement");
			entry.TitleText.text = "Index trading";
			entry.TaglineText.text = "Buy High or Low on an index";
			entry.DescriptionText.text = "Claim the result when the index refreshes.[NEW_LINE]Traders recommend trades too.";
			// An entry of the Android build only (this is the iOS build, the one with iCloud: Game.csproj defines UNITY_IOS).
			WhatsNewElementView android = Child<WhatsNewElementView>(views.WhatsNewPanelView.Grid, "WhatsNewElementAndroid");
			android.Platform = WhatsNewElementView.PlatformEnum.Android;
			android.TitleText.text = "Google Play sign-in";

			// Resources: a dialog per tutorial step and a layout per bundle offer.
			GameObject resources = new GameObject("Resources");
			resources.SetActive(false);
			foreach (Tutorial tutorial in data.Tutorials) {
				TutorialView dialog = Child<TutorialView>(Folder(resources, "Views/UI/Tutorial"), tutorial.TutorialName);
				dialog.DialogMessage = tutorial.TutorialName;
				dialog.TranslateTextList = new TranslateTextObject[0];
			}
			foreach (StoreProduct product in data.StoreProducts.Where(p => p.ProductType == "Bundle")) {
				BasePanelView bundle = Child<BasePanelView>(Folder(resources, "Views/UI/StoreProductBundle"), "StoreProductBundle" + product.StoreProductId);
				foreach (StoreProductBundle row in data.StoreProductBundles.Where(r => r.StoreProductId == product.StoreProductId)) {
					Child<Text>(bundle.gameObject, row.CurrencyType).text = row.Amount + " " + row.CurrencyType;
				}
			}
			return gameManager;
		}

		static T Child<T>(GameObject parent, string name) where T : Component {
			return Node(parent, name).AddComponent<T>();
		}

		static void Nest(object parent, params object[] parts) {
			foreach (object part in parts) {
				((part as Component)?.gameObject ?? (GameObject)part).transform.SetParent(((parent as Component)?.gameObject ?? (GameObject)parent).transform, false);
			}
		}

		static GameObject Node(GameObject parent, string name) {
			var child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		// The prefab replaces the empty object that loading left in the view's field.
		static T Prefab<T>(GameObject placeholder, GameObject prefabs) where T : Component {
			UnityEngine.Object.DestroyImmediate(placeholder);
			return Child<T>(prefabs, typeof(T).Name);
		}

		static GameObject Folder(GameObject root, string path) {
			foreach (string part in path.Split('/')) {
				Transform found = root.transform.Cast<Transform>().FirstOrDefault(t => t.name == part);
				root = found != null ? found.gameObject : Node(root, part);
			}
			return root;
		}

		/// <summary>The Tapjoy plugin's component: connects when the scene starts.</summary>
		class TapjoyPlugin : MonoBehaviour {
			void Start() {
				Tapjoy.Connect();
			}
		}
	}
}
