/*
 * Checks buffs, the timed bundle offer, decorations and the visiting decoration trader against
 * UserService. It also checks in-app purchases through IAPService with a hand-built ViewManager.
 * The local Restart commits the database and loads a fresh UserService, so each test can check
 * which changes persist. Time-driven state is advanced with UserService.Tick.
 */
using System.Linq;
using IXNETEC;
using IXNETEC.Business;
using IXNETEC.Services;
using IXNETEC.Views;
using Melsatra;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.U2D;
using Xunit;

namespace Tests {
	public class ShopTests {
		/// <summary>
		/// Commits before loading so the new service reads this one's latest state; callers use
		/// only the returned instance afterwards.
		/// </summary>
		private static UserService Restart (UserService userService) {
			userService.CommitDatabase ();
			return TestEnv.LoadUserService ();
		}

		[Fact]
		public void BuffsAndFacebookShareStayBought () {
			UserService us = TestEnv.NewUserService ();
			StoreProduct hold = us.StoreProductList.First (x => x.ProductType == "CoinHold");
			StoreProduct op = us.StoreProductList.First (x => x.ProductType == "Overpowered");
			Assert.DoesNotContain (us.UserBuffList, x => x.BuffType == "CoinHold");
			Assert.False (us.IsStorePanelFacebookShareCompleted ());

			us.AddUserBuff (hold);
			us.AddUserBuff (op);
			us.SetStorePanelFacebookShareCompleted ();
			us = Restart (us);
			// The store finds a product's buff by type and amount.
			Assert.Single (us.UserBuffList, x => x.BuffType == "CoinHold" && x.Amount == hold.Amount);
			Assert.Single (us.UserBuffList, x => x.BuffType == "Overpowered" && x.Amount == op.Amount);
			Assert.True (us.IsStorePanelFacebookShareCompleted ());
		}

		[Fact]
		public void BundleOfferCountsDownAndEndsAtZero () {
			UserService us = TestEnv.NewUserService ();
			UserStoreProductBundle offer = us.RunningUserStoreProductBundle;
			int time = offer.StoreProduct.CooldownTime;
			Assert.Equal ("Bundle", offer.StoreProduct.ProductType);
			Assert.Equal (time, offer.RemainTime);
			int changes = 0;
			// Counts every change notification on the offer, to compare with the cooldown length
			// below.
			offer.PropertyChanged += (s, e) => changes++;

			us.Tick (time - 1);
			Assert.Equal (1, offer.RemainTime);
			Assert.Same (offer, us.RunningUserStoreProductBundle);
			// Ticking 3 s with 1 s left stops at 0. The change count equals the cooldown length,
			// one per second and none past zero. The offer then stops running.
			us.Tick (3);
			Assert.Equal (0, offer.RemainTime);
			Assert.Equal (time, changes);
			Assert.Null (us.RunningUserStoreProductBundle);
			// Offered once: a restart does not start it again.
			us = Restart (us);
			Assert.Null (us.RunningUserStoreProductBundle);
		}

		[Fact]
		public void DecorationSwitchBuysOncePerOffice () {
			UserService us = TestEnv.NewUserService ();
			var slots = us.GetUserDecorationTypeList ().ToList ();
			// There is one slot per distinct decoration type in the data; both sides are sorted so
			// order does not matter.
			Assert.Equal (us.Data.Decorations.Select (x => x.DecorationType).Distinct ().OrderBy (x => x), slots.Select (x => x.DecorationType).OrderBy (x => x));
			UserDecorationType desk = slots.Single (x => x.DecorationType == "Desk");
			Decoration plain = desk.Decoration;
			Assert.True (plain.Default);
			Decoration oak = us.GetDecorationList ("Desk").Single (x => !x.Default && x.CurrencyType == "Coin");
			int changes = 0;
			desk.PropertyChanged += (s, e) => changes++;

			// One coin short of the price, the switch fails and the desk keeps its default; the
			// added coin lets it succeed and leaves exactly 0.
			us.CurrentUserWorldMap.UserCoin = oak.CurrencyAmount - 1;
			Assert.False (us.SetUserDecoration (desk, oak));
			Assert.Equal (plain.DecorationId, desk.DecorationId);
			us.EarnCurrency ("Coin", 1);
			Assert.True (us.SetUserDecoration (desk, oak));
			Assert.Equal (0, us.CurrentUserWorldMap.UserCoin);
			Assert.Same (oak, desk.Decoration);
			// A successful switch raises exactly one change notification.
			Assert.Equal (1, changes);
			// Bought once: switching back and again costs nothing.
			Assert.True (us.SetUserDecoration (desk, plain));
			Assert.True (us.SetUserDecoration (desk, oak));

			int office = us.GetCurrentWorldMapId ();
			us = Restart (us);
			Assert.Equal (oak.DecorationId, us.GetUserDecorationTypeList ().Single (x => x.DecorationType == "Desk").Decoration.DecorationId);
			// Another office has its own slots, starting with the defaults.
			us.UserData.CurrentWorldMapId = us.Data.WorldMaps.First (x => x.WorldMapId != office).WorldMapId;
			Assert.True (us.GetUserDecorationTypeList ().Single (x => x.DecorationType == "Desk").Decoration.Default);
		}

		[Fact]
		public void SalesmanArrivesWithTraderOnlyDecorationsAndLeaves () {
			UserService us = TestEnv.NewUserService ();
			GeneralConfig config = us.Data.GeneralConfig;
			UserDecorationTrader trader = us.GetUserDecorationTrader ();
			Assert.Equal ("Cooldown", trader.ActionType);
			// The trader starts in cooldown with the full cooldown time, and trader-only
			// decorations are not listed.
			Assert.Equal (config.DecorationTraderCooldownTime, trader.ActionRemainTime);
			Assert.DoesNotContain (us.GetDecorationList ("Chair"), x => x.TraderOnly);

			us.Tick (config.DecorationTraderCooldownTime - 1);
			Assert.Equal ("Cooldown", trader.ActionType);
			Assert.Equal (1, trader.ActionRemainTime);
			us.Tick (1);
			// The last second flips it to Arrived for DecorationTraderPeriod, and TraderOnly
			// chairs then appear in the list.
			Assert.Equal ("Arrived", trader.ActionType);
			Assert.Equal (config.DecorationTraderPeriod, trader.ActionRemainTime);
			Assert.Contains (us.GetDecorationList ("Chair"), x => x.TraderOnly);
			us.Tick (config.DecorationTraderPeriod);
			Assert.Equal ("Cooldown", trader.ActionType);
			Assert.Equal (config.DecorationTraderCooldownTime, trader.ActionRemainTime);
		}
	
		[Fact]
		public void IapGrantsOnlyWhenPaid () {
			UserService us = TestEnv.NewUserService ();
			// IAPService reports through the views, so a ViewManager with a sprite atlas is
			// registered in the container. All panels are closed first, so the panels opened by
			// each purchase can be checked.
			ViewManager vm = new GameObject ("ViewManager").AddComponent<ViewManager> ();
			vm.UIAtlas = new SpriteAtlas ();
			SC.Register (vm);
			vm.CloseAllPanel ();
			var iap = new IAPService ();
			long gems = us.UserData.UserGem;
			vm.StorePanelView.IsPurchasing = true;
			// While AppStore.Paid is false, the purchase grants nothing, leaves the user unpaid,
			// clears the purchasing flag and shows the alert.
			iap.Purchase ("gems_100");
			Assert.Equal (gems, us.UserData.UserGem);
			Assert.False (us.UserStats.Paid);
			Assert.False (vm.StorePanelView.IsPurchasing);
			Assert.True (vm.AlertPanelView.gameObject.activeSelf);

			AppStore.Paid = true;
			vm.StorePanelView.IsPurchasing = true;
			// Once paid, the same product grants 100 gems, marks the user paid and shows the earn
			// panel.
			iap.Purchase ("gems_100");
			Assert.Equal (gems + 100, us.UserData.UserGem);
			Assert.True (us.UserStats.Paid);
			Assert.False (vm.StorePanelView.IsPurchasing);
			Assert.True (vm.EarnCurrencyPanelView.gameObject.activeSelf);

			long coins = us.CurrentUserWorldMap.UserCoin, books = us.UserData.UserLearning;
			iap.Purchase ("consumable_bundle");
			Assert.Equal (coins + 50000, us.CurrentUserWorldMap.UserCoin);
			Assert.Equal (books + 100, us.UserData.UserLearning);
			Assert.True (vm.EarnCurrencyPanelView.BundleLearning.activeSelf);
			UserStoreProduct cooldown = us.GetUserStoreProduct (us.GetStoreProduct ("consumable_bundle").StoreProductId);
			// The bundle starts a 60-second cooldown, which the next one-second tick lowers to 59.
			Assert.Equal (60, cooldown.RemainCooldownTime);
			us.Tick (1);
			Assert.Equal (59, cooldown.RemainCooldownTime);

			// Buying the timed offer grants its rows and ends it.
			long stars = us.UserData.UserToken;
			iap.Purchase ("starter_bundle");
			Assert.Equal (stars + 5, us.UserData.UserToken);
			Assert.Null (us.RunningUserStoreProductBundle);
			// Committed by the purchase.
			Assert.True (TestEnv.LoadUserService ().UserStats.Paid);
		}
	}
}
