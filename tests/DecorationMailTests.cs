/*
 * Plays the decoration menu and the mail through the host scene as a returning player. It checks
 * slot row order, switching a slot, how rows are rebuilt after an office change, and which Tapjoy
 * events each path sends. Mail rewards are gated by watching an ad for players who never paid.
 * Present swaps the waiting mail so one wait of MailCooldownTime can show any type. MailEvents
 * compares, in order, only the mail_ events.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using IXNETEC.Business;
using IXNETEC.Models;
using IXNETEC.Services;
using Melsatra;
using TapjoyUnity;
using Xunit;

namespace Tests {
	/// The decoration menu and the mail, played through the host's scene by a returning player.
	public class DecorationMailTests {
		const string OpenMenu = "click MenuButtonView OnDecorationButtonClick";
		const string OpenMail = "click HUDView OnMailButtonClick";

		// The mail now waiting becomes the first one of that type.
		static void Present(UserService us, string type) {
			// Mail and MailId are both set so the two stay in step; the first config of the
			// requested type is used.
			UserMail userMail = us.GetUserMail(0);
			userMail.Mail = us.Data.Mails.First(x => x.MailType == type);
			userMail.MailId = userMail.Mail.MailId;
		}

		static void MailEvents(string prefix, params string[] names) {
			// Order matters, and events without the mail_ prefix are ignored.
			Assert.Equal(names.Select(x => prefix + x), Tapjoy.TrackedEvents.Where(x => x.StartsWith("mail_")));
		}

		[Fact]
		public void DecorationMenuSwitchesASlotAndRebuildsItsRowsInAnotherOffice() {
			TestEnv.ReturningGame(us => {
				// Finishing WorldMapDialog opens the world map, and 25000 coins cover the later
				// 20000 Japan unlock.
				UserTutorial step = us.UserTutorialDictionary["WorldMapDialog"];
				step.ActionType = "Finished";
				UserTutorialDao.Save(step);
				us.CurrentUserWorldMap.UserCoin = 25000;
				UserDatabase.Save(us.CurrentUserWorldMap);
			});
			string screen = HostCommands.Run(OpenMenu);
			// The rows appear in this slot order, from Computer to Background.
			Assert.Matches("(?s)\"Computer\".*\"Desk\".*\"Chair\".*\"Boss Spot\".*\"Office Companion\".*\"Background\"", screen);
			Assert.Contains("\"Travelling salesman arrive in: ", screen);
			// Closed and opened again, the rows still follow their slots.
			HostCommands.Run(OpenMenu);
			HostCommands.Run(OpenMenu);
			HostCommands.Run("click DecorationElementView#1 OnSwitchButtonClick");
			Assert.Contains("NameText: \"Oak Desk\"", HostCommands.Run("click SwitchDecorationMenuPanelView OnDecorationDetailClick 1"));
			HostCommands.Run("click DecorationDetailPanelView OnConfirmButtonClick");
			// Selecting from the switch panel closes it, and slot row 1 now names the chosen desk.
			screen = HostCommands.Run("click SwitchDecorationMenuPanelView OnDecorationSelectClick 1");
			Assert.DoesNotContain("SwitchDecorationMenuPanelView", screen);
			Assert.Contains("DecorationNameText: \"Oak Desk\"", screen);
			// A gem-bought decoration is logged; the coin-bought desk was not.
			HostCommands.Run("click DecorationElementView#0 OnSwitchButtonClick");
			HostCommands.Run("click SwitchDecorationMenuPanelView OnDecorationSelectClick 1");
			// Only the gem-bought 202 sends get_decoration_; the coin desk chosen before sends
			// nothing.
			Assert.Equal(new[] { "get_decoration_202" }, Tapjoy.TrackedEvents.Where(x => x.StartsWith("get_decoration_")));
			Assert.Contains("\"Travelling salesman arrived\"", HostCommands.Run("wait 30"));

			HostCommands.Run("click HUDView OnWorldMapButtonClick");
			// The menu, open while the office changes, closes; opened again, it shows the new office's rows.
			Assert.DoesNotContain("DecorationMenuPanelView", HostCommands.Run("click WorldMapElementView#1 BtnUnlockClick"));
			Assert.Equal(2, SC.Resolve<UserService>().GetCurrentWorldMapId());
			screen = HostCommands.Run(OpenMenu);
			// The new office shows six slot rows again, with its own Plain Desk.
			Assert.Equal(6, Regex.Matches(screen, "DecorationTypeText").Count);
			Assert.Contains("DecorationNameText: \"Plain Desk\"", screen);
		}

		[Fact]
		public void GemMailAsksAPlayerWhoNeverPaidToWatchAnAdFirst() {
			TestEnv.ReturningGame();
			UserService us = SC.Resolve<UserService>();
			// No mail button shows until the mail cooldown has passed.
			Assert.DoesNotContain("MailButton", HostCommands.Screen());
			HostCommands.Wait(us.GeneralConfig.MailCooldownTime);
			Present(us, MailType.GemDrop);
			string screen = HostCommands.Run(OpenMail);
			Assert.Contains("WatchButton", screen);
			Assert.DoesNotContain("ConfirmButton", screen);
			Assert.Contains("AmountText: \"+3\"", screen);
			// A player who never paid sees Watch instead of Confirm, and a confirm click is
			// ignored until an ad has played.
			Assert.Contains("click ignored", HostCommands.Run("click MailRewardPanelView OnConfirmButtonClick"));
			Assert.True(SC.Resolve<AdColonyService>().IsV4VCAvailable());

			Assert.Contains("ConfirmButton", HostCommands.Run("click MailRewardPanelView OnWatchButtonClick"));
			long gems = us.UserData.UserGem;
			// After the ad, confirming grants the 3 gems and removes the mail button.
			Assert.DoesNotContain("MailButton", HostCommands.Run("click MailRewardPanelView OnConfirmButtonClick"));
			Assert.Equal(gems + 3, us.UserData.UserGem);
			MailEvents("mail_watchvideogem_", "show", "tapclaim", "tap");

			// A skill mail is a video-bonus mail.
			HostCommands.Wait(us.GeneralConfig.MailCooldownTime);
			Present(us, MailType.MajorTrade);
			Assert.Contains("WatchButton", HostCommands.Run(OpenMail));
			// With no ad to play, the reward stays locked.
			SC.Resolve<AdColonyService>().PlayV4VCAd();
			Assert.DoesNotContain("ConfirmButton", HostCommands.Run("click MailRewardPanelView OnWatchButtonClick"));
			SC.Resolve<AdColonyService>().RequestAd();
			HostCommands.Run("click MailRewardPanelView OnWatchButtonClick");
			HostCommands.Run("click MailRewardPanelView OnConfirmButtonClick");
			// The failed watch adds a second tapclaim; Skip(3) skips the three gem mail events
			// sent before.
			Assert.Equal(new[] { "show", "tapclaim", "tapclaim", "tap" }.Select(x => "mail_watchvideobonus_" + x), Tapjoy.TrackedEvents.Where(x => x.StartsWith("mail_")).Skip(3));
		}

		[Fact]
		public void MailShowsEachRewardAndTracksOnlyGemMailsOfAPayingPlayer() {
			TestEnv.ReturningGame();
			UserService us = SC.Resolve<UserService>();
			// A paying player gets Confirm straight away and no Watch button.
			us.UserStats.Paid = true;
			HostCommands.Wait(us.GeneralConfig.MailCooldownTime);
			Present(us, MailType.GemDrop);
			string screen = HostCommands.Run(OpenMail);
			Assert.Contains("ConfirmButton", screen);
			Assert.DoesNotContain("WatchButton", screen);
			HostCommands.Run("click MailRewardPanelView OnCloseButtonClick");
			HostCommands.Run(OpenMail);
			long gems = us.UserData.UserGem;
			// Closing and then rejecting grants nothing; the events show tapx for the close and
			// tapnothanks for the reject.
			Assert.DoesNotContain("MailButton", HostCommands.Run("click MailRewardPanelView OnRejectButtonClick"));
			Assert.Equal(gems, us.UserData.UserGem);
			MailEvents("mail_gem_", "show", "tapx", "show", "tapnothanks");

			// Coin and skill mails: the reward shown is granted; none is tracked.
			long reward = us.GetMailCoinReward(us.Data.Mails.First(x => x.MailType == MailType.CoinDrop));
			long coins = us.CurrentUserWorldMap.UserCoin + reward;
			// The automated trading text shows twice the current coin tap amount, as an int.
			int perSecond = (int)(2 * us.CoinTap.CurrentSkillUpgrade.Amount);
			foreach (var (type, text) in new[] { (MailType.CoinDrop, "AmountText: \"+" + IXNETEC.Converters.ShortenNumberText(reward) + "\""), (MailType.MajorTrade, "Increase Coin Tap Earnings by 25%"),
					(MailType.AutomatedTrading, "Performs " + perSecond + " Coin Earnings per second") }) {
				HostCommands.Wait(us.GeneralConfig.MailCooldownTime);
				Present(us, type);
				screen = HostCommands.Run(OpenMail);
				Assert.Contains(text, screen);
				// Only the coin mail shows the currency container.
				Assert.Equal(type == MailType.CoinDrop, screen.Contains("CurrencyContainer"));
				HostCommands.Run("click MailRewardPanelView OnConfirmButtonClick");
				if (type == MailType.CoinDrop) {
					Assert.Equal(coins, us.CurrentUserWorldMap.UserCoin);
				}
			}
			// The claimed skill mails leave buffs of 0.25 and 2, matching the 25% text and the
			// factor of 2 above.
			Assert.Equal(0.25f, us.GetSkillBuffAmount(107));
			Assert.Equal(2f, us.GetSkillBuffAmount(106));
			// Coin and skill mails added no mail_ events, so the list is the same as before.
			MailEvents("mail_gem_", "show", "tapx", "show", "tapnothanks");
		}
	}
}
