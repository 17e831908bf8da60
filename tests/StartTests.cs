/*
 * Plays a new player's first minutes through the host scene. NewGame starts from TestEnv.Fresh,
 * builds the scene and runs one frame. The tests then send text commands (clicks, typing, waits)
 * and read the returned screen text and the UserService resolved from the container. NewPlayer
 * goes through the name panel, so later tests begin at the intro dialog.
 */
using System.Linq;
using Host;
using IXNETEC;
using IXNETEC.Services;
using IXNETEC.Views;
using Melsatra;
using TapjoyUnity;
using UnityEngine;
using Xunit;

namespace Tests {
	/// The start and the tutorial, played through the host's scene and its clicks.
	public class StartTests {
		/// <summary>
		/// Shared command text for the tutorial dialog's continue tap.
		/// </summary>
		const string Continue = "click TutorialView OnContinueButtonClick";

		static GameManager NewGame() {
			TestEnv.Fresh();
			GameManager game = Scene.Build();
			UnityHost.RunFrame(HostCommands.FrameSeconds);
			return game;
		}

		/// <summary>
		/// Formats the dialog line as it appears in the screen text.
		/// </summary>
		static string Dialog(string step) {
			return "DialogText: \"" + step + "\"";
		}

		// A new player named Ann (female), up to the IntroDialog.
		static GameManager NewPlayer() {
			GameManager game = NewGame();
			// The one-second wait lets the first dialog finish typing, so the Continue tap
			// finishes the step instead of being ignored.
			HostCommands.Wait(1f);
			HostCommands.Run(Continue);
			HostCommands.Run("type InitGamePanelView.PlayerNameText Ann");
			HostCommands.Run("click InitGamePanelView OnFemaleButtonClick");
			HostCommands.Run("click InitGamePanelView OnConfirmButtonClick");
			return game;
		}

		[Fact]
		public void NewPlayerSeesTheNameDialogTypedOutAndContinueWaitsForIt() {
			NewGame();
			UserService userService = SC.Resolve<UserService>();
			Assert.True(userService.IsNewPlayer);
			// Only the first step's event is tracked at start, and after the first frame the
			// dialog text is not yet on screen.
			Assert.Equal(new[] { "tutorial_step_001_imyourinvestor" }, Tapjoy.TrackedEvents);
			Assert.DoesNotContain(Dialog("AskForNameDialog"), HostCommands.Screen());

			// A tap while the text is still typing does nothing.
			string screen = HostCommands.Run(Continue);
			Assert.Equal("Started", userService.GetUserTutorial("AskForNameDialog").ActionType);
			Assert.Contains(Dialog("AskForNameDialog"), screen);
			Assert.DoesNotContain("InitGamePanelView", screen);

			// The second tap finishes the step and brings up the name panel with an empty name.
			screen = HostCommands.Run(Continue);
			Assert.True(userService.IsTutorialFinished("AskForNameDialog"));
			Assert.DoesNotContain(Dialog("AskForNameDialog"), screen);
			Assert.Contains("PlayerNameText: []", screen);

			// A player who leaves before confirming a name gets the name panel back.
			TestEnv.Restart();
			screen = HostCommands.Run("wait 1");
			Assert.Contains("PlayerNameText: []", screen);
			Assert.DoesNotContain("HUDView", screen);
		}

		[Fact]
		public void ConfirmNeedsANameAndAGenderThenThePlayerStarts() {
			GameManager game = NewGame();
			InitGamePanelView panel = game.ViewManager.InitGamePanelView;
			HostCommands.Wait(1f);
			HostCommands.Run(Continue);
			// With no name typed, confirm cannot be clicked; a name alone still leaves it hidden,
			// and adding a gender shows it.
			Assert.Contains("click ignored", HostCommands.Run("click InitGamePanelView OnConfirmButtonClick"));
			HostCommands.Run("type InitGamePanelView.PlayerNameText Ann");
			Assert.False(panel.ConfirmButton.gameObject.activeSelf);
			HostCommands.Run("click InitGamePanelView OnFemaleButtonClick");
			Assert.True(panel.ConfirmButton.gameObject.activeSelf);
			HostCommands.Run("type InitGamePanelView.PlayerNameText ");
			// Clearing the name hides the confirm button again and shows the block in its place.
			Assert.False(panel.ConfirmButton.gameObject.activeSelf);
			Assert.True(panel.ConfirmBlock.activeSelf);
			HostCommands.Run("type InitGamePanelView.PlayerNameText Ann");

			string screen = HostCommands.Run("click InitGamePanelView OnConfirmButtonClick");
			UserService userService = SC.Resolve<UserService>();
			Assert.Equal("Ann", userService.UserData.PlayerName);
			Assert.False(userService.UserPlayer.IsMale());
			Assert.False(panel.gameObject.activeSelf);
			Assert.Contains(Dialog("IntroDialog"), screen);
			// Distinct drops repeated events; the expected order has step 006 before 005.
			Assert.Equal(new[] { "tutorial_step_001_imyourinvestor", "tutorial_step_002_tapnext", "tutorial_step_003_name",
				"tutorial_step_004_female", "tutorial_step_006_okayname", "tutorial_step_005_tapstarttrading" }, Tapjoy.TrackedEvents.Distinct());
		}

		[Fact]
		public void ContinueFinishesAStepOnceAndOpensWhatFollows() {
			GameManager game = NewPlayer();
			UserService userService = SC.Resolve<UserService>();
			Assert.False(userService.UserData.EnableMenu);

			// Two taps before the dialog goes at the end of the frame: one finish, one event.
			var dialog = (TutorialView)HostCommands.Find("TutorialView");
			// Both calls land in the same frame, before the dialog is removed at its end; the
			// second must not finish the step again or track a second event.
			dialog.OnContinueButtonClick();
			dialog.OnContinueButtonClick();
			string screen = HostCommands.Run("wait 1");
			Assert.True(userService.IsTutorialFinished("IntroDialog"));
			Assert.Single(Tapjoy.TrackedEvents, e => e == "tutorial_step_007_tapnext");
			Assert.Equal("Started", userService.GetUserTutorial("CoinTapDialog").ActionType);
			Assert.Contains(Dialog("CoinTapDialog"), screen);
			Assert.DoesNotContain(Dialog("IntroDialog"), screen);

			// The coin tap dialog opens the menus; the skill menu dialog leads into the skill menu.
			HostCommands.Run(Continue);
			Assert.True(userService.UserData.EnableMenu);
			Assert.Contains("tutorial_step_009_tapokay", Tapjoy.TrackedEvents);
			Assert.False(game.ViewManager.PlayerSkillMenuPanelView.gameObject.activeSelf);
			screen = HostCommands.Run(Continue);
			Assert.Equal("Started", userService.GetUserTutorial("PlayerSkillUpgrade").ActionType);
			Assert.True(game.ViewManager.PlayerSkillMenuPanelView.gameObject.activeSelf);
			Assert.Contains(Dialog("PlayerSkillUpgrade"), screen);
		}

		[Fact]
		public void SkipFinishesTheTutorialOnlyInACheatBuild() {
			try {
				// EnableCheat lives on the shared application details, so the finally block sets
				// it back to false for the tests that follow.
				IXNETECApplicationDetails.CurrentDetails.EnableCheat = false;
				NewGame();
				HostCommands.Wait(1f);
				Assert.Contains("click ignored", HostCommands.Run("click TutorialView OnSkipTutorialButtonClick"));
				Assert.Equal("Started", SC.Resolve<UserService>().GetUserTutorial("AskForNameDialog").ActionType);

				IXNETECApplicationDetails.CurrentDetails.EnableCheat = true;
				GameManager game = NewGame();
				HostCommands.Wait(1f);
				string screen = HostCommands.Run("click TutorialView OnSkipTutorialButtonClick");
				UserService userService = SC.Resolve<UserService>();
				Assert.Equal("Tester", userService.UserData.PlayerName);
				Assert.True(userService.UserData.EnableMenu);
				// Skip finishes every tutorial except those whose names start with WorldMap or
				// Spooky, which stay None. It also names the player Tester and enables the menu.
				Assert.All(userService.UserTutorialDictionary.Values, t => Assert.Equal(
					t.TutorialName.StartsWith("WorldMap") || t.TutorialName.StartsWith("Spooky") ? "None" : "Finished", t.ActionType));
				Assert.Null(HostCommands.Find("TutorialView"));
				Assert.False(game.ViewManager.InitGamePanelView.gameObject.activeSelf);
				Assert.DoesNotContain("DialogText", screen);
			} finally {
				IXNETECApplicationDetails.CurrentDetails.EnableCheat = false;
			}
		}
	}
}
