/*
 * Holds the scene's atlases, its overlay and raycaster, and one reference per view, and opens and
 * closes panels by their GameObject's active state. Panels gathers the dimming panels into one
 * list that ToggleShow, CloseAllPanel and UpdateBgOverlay walk; the HUD, menu buttons, lists,
 * loading screen and iCloud panel sit outside it. Opening a bottom panel through ToggleShow closes
 * the others. The sprite getters turn a decoration or trader into a MapAtlas sprite name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using IXNETEC.Business;

namespace IXNETEC.Views {
	/// <summary>
	/// The scene's panels and atlases; views reach each other through it (registered in SC).
	/// </summary>
	public class ViewManager : MonoBehaviour {
		public SpriteAtlas IconAtlas;
		public SpriteAtlas MapAtlas;
		public SpriteAtlas UIAtlas;
		public GraphicRaycaster Raycaster;
		public GameObject BgOverlay;

		public HUDView HUDView;
		public MenuButtonView MenuButtonView;
		public CharacterListView CharacterListView;
		public TutorialListView TutorialListView;
		public AnimatedLoadingScreenView AnimatedLoadingScreen;
		public AlertPanelView AlertPanelView;
		public CurrencyStorePanelView CurrencyStorePanelView;
		public EarnCurrencyPanelView EarnCurrencyPanelView;
		public EarnTraderOverlayView EarnTraderOverlayView;
		public SkillRewardPanelView SkillRewardPanelView;
		public PlayerCustomDetailPanelView PlayerCustomDetailPanelView;
		public IndexChartPanelView IndexChartPanelView;
		public IndexForcastPanelView IndexForcastPanelView;
		public InitGamePanelView InitGamePanelView;
		public TraderInvestmentPanelView TraderInvestmentPanelView;
		public TraderInvestmentMarginalPanelView TraderInvestmentMarginalPanelView;
		public WorldMapView WorldMapView;
		public DailyBonusPanelView DailyBonusPanelView;
		public MailRewardPanelView MailRewardPanelView;
		public StoreProductBundlePanelView StoreProductBundlePanelView;
		public DecorationDetailPanelView DecorationDetailPanelView;
		public SwitchDecorationMenuPanelView SwitchDecorationMenuPanelView;
		public WhatsNewPanelView WhatsNewPanelView;
		public iCloudBackupRestorePanelView iCloudBackupRestorePanelView;
		public StorePanelView StorePanelView;
		public DecorationMenuPanelView DecorationMenuPanelView;
		public TraderMenuPanelView TraderMenuPanelView;
		public PlayerSkillMenuPanelView PlayerSkillMenuPanelView;

		/// <summary>Every panel that dims the screen (the HUD and menu buttons are not panels).</summary>
		private IEnumerable<BasePanelView> Panels {
			get {
				// The list is built fresh on each read. OfType already skips null fields, and the
				// Where uses UnityEngine.Object's equality, so components that were destroyed drop
				// out as well.
				Component[] all = { AlertPanelView, CurrencyStorePanelView, EarnCurrencyPanelView, EarnTraderOverlayView,
					SkillRewardPanelView, PlayerCustomDetailPanelView, IndexChartPanelView, IndexForcastPanelView,
					InitGamePanelView, TraderInvestmentPanelView, TraderInvestmentMarginalPanelView, WorldMapView,
					DailyBonusPanelView, MailRewardPanelView, StoreProductBundlePanelView, DecorationDetailPanelView,
					SwitchDecorationMenuPanelView, WhatsNewPanelView, StorePanelView, DecorationMenuPanelView,
					TraderMenuPanelView, PlayerSkillMenuPanelView };
				return all.OfType<BasePanelView>().Where(p => p != null);
			}
		}

		/// <summary>Opens a closed bottom panel (closing the other open one) and answers true; closes an open one and answers false.</summary>
		public bool ToggleShow(BaseBottomPanelView panel) {
			if (panel.gameObject.activeSelf) {
				panel.Close();
				return false;
			}
			// ToList takes a snapshot before any Close runs. The other panels close at once with
			// no transition, which leaves panel as the only active bottom panel in Panels.
			foreach (BaseBottomPanelView other in Panels.OfType<BaseBottomPanelView>().ToList()) {
				if (other != panel && other.gameObject.activeSelf) {
					other.Close(false);
				}
			}
			panel.Show();
			return true;
		}

		/// <summary>
		/// An inactive panel is left alone, so its Close override only runs for a panel that was
		/// open. The trader and skill menus finish tutorial steps in that override.
		/// </summary>
		public void ToggleClose(BaseBottomPanelView panel) {
			if (panel.gameObject.activeSelf) {
				panel.Close();
			}
		}

		public void CloseAllPanel() {
			foreach (BasePanelView panel in Panels.ToList()) {
				if (panel.gameObject.activeSelf) {
					panel.Close(false);
				}
			}
			// This panel is not in Panels, so it is closed here on its own, whether or not it is
			// active, and it never turns the overlay on.
			iCloudBackupRestorePanelView.Close();
			UpdateBgOverlay();
		}

		public void UpdateBgOverlay() {
			BgOverlay.SetActive(Panels.Any(p => p.gameObject.activeSelf));
		}

		public void EnableGraphicRaycaster(bool enable) {
			Raycaster.enabled = enable;
		}

		/// <summary>The office changed: views showing office state redraw; the decoration menu, whose rows go, closes.</summary>
		public void ChangeWorldMap() {
			ToggleClose(DecorationMenuPanelView);
			DecorationMenuPanelView.OnWorldMapChanged();
			HUDView.Init();
		}

		public Sprite GetDecorationSprite(Decoration decoration) {
			return MapAtlas.GetSprite(decoration.GetDisplayImageName());
		}

		public Sprite GetHeadSprite(Trader trader) {
			// An ImageName X gives "X_head_front_3". SpriteAtlas.GetSprite returns null when the
			// atlas has no sprite of that name.
			return MapAtlas.GetSprite(trader.ImageName + "_head_front_3");
		}

		public Sprite GetBodySprite(Trader trader) {
			return MapAtlas.GetSprite(trader.ImageName + "_stand_body_front_3");
		}
	}
}
