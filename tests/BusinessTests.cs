/*
 * Checks pure helpers of the business model types without any scene. It covers achievement type
 * parsing into theme and event ids, decoration image-name choice, player custom unlock and sprite
 * rules, event gacha picking, and the lookup from Tapjoy event to preference index. Each test
 * builds plain objects directly. The only state shared between assertions is UnityEngine.Random's
 * global seed, so the gacha test resets it before each draw it compares.
 */
using System.Collections.Generic;
using IXNETEC.Business;
using Xunit;

namespace Tests {
	public class BusinessTests {
		[Fact]
		public void AchievementThemeAndEventHelpers () {
			// The id does not follow the digits in the name: CollectTheme04 gives 1 and
			// CollectTheme01 gives 2. Non-theme types and null both give -1.
			Assert.Equal (1, AchievementType.GetCollectThemeId (AchievementType.CollectTheme04));
			Assert.Equal (2, AchievementType.GetCollectThemeId (AchievementType.CollectTheme01));
			Assert.Equal (6, AchievementType.GetCollectThemeId (AchievementType.CollectTheme06));
			Assert.Equal (-1, AchievementType.GetCollectThemeId (AchievementType.TapCount));
			Assert.Equal (-1, AchievementType.GetCollectThemeId (null));
			Assert.True (AchievementType.IsCollectThemeType (AchievementType.CollectTheme06));
			// A literal of the same shape, "CollectTheme05", is rejected, while the CollectTheme06
			// constant passes.
			Assert.False (AchievementType.IsCollectThemeType ("CollectTheme05"));
			Assert.True (AchievementType.IsEventType (AchievementType.EventId4));
			Assert.False (AchievementType.IsEventType (null));
			Assert.Equal (4, AchievementType.GetEventId (AchievementType.EventId4));
			Assert.Equal (1, AchievementType.GetEventId (AchievementType.EventId1));
			// "EventId3" gives -1, while the EventId1 and EventId4 constants map to 1 and 4.
			Assert.Equal (-1, AchievementType.GetEventId ("EventId3"));
		}

		[Fact]
		public void DecorationDisplayImageName () {
			var decoration = new Decoration { Image = "desk01", DecorationType = DecorationType.Desk };
			// A Desk with no flag gets the "_front" suffix. The flag matters only for some types:
			// a Chair with true still gets "_front".
			Assert.Equal ("desk01_front", decoration.GetDisplayImageName ());
			decoration.DecorationType = DecorationType.Chair;
			Assert.Equal ("desk01_front", decoration.GetDisplayImageName (true));
			decoration.DecorationType = DecorationType.BossSpot;
			// A BossSpot gets "_chair" only with the flag set; without it, the bare image name
			// comes back.
			Assert.Equal ("desk01_chair", decoration.GetDisplayImageName (true));
			Assert.Equal ("desk01", decoration.GetDisplayImageName ());
			// The literal "BossSpot" is not treated like the BossSpot constant here: like null, it
			// drops the suffix even with the flag.
			decoration.DecorationType = "BossSpot";
			Assert.Equal ("desk01", decoration.GetDisplayImageName (true));
			decoration.DecorationType = null;
			Assert.Equal ("desk01", decoration.GetDisplayImageName (true));
		}

		[Fact]
		public void PlayerCustomRules () {
			var custom = new PlayerCustom { UnlockType = PlayerCustomUnlockType.Gem, UnlockValue = "1500" };
			// Only a Gem unlock parses UnlockValue. "1500" gives 1500L, a non-number gives 0, and
			// the same "1500" under an Achievement unlock also gives 0.
			Assert.Equal (1500L, custom.GetIntUnlockValue ());
			Assert.True (custom.IsGem ());
			Assert.False (custom.IsClaimCustom ());
			custom.UnlockValue = "many";
			Assert.Equal (0L, custom.GetIntUnlockValue ());
			custom.UnlockType = PlayerCustomUnlockType.Achievement;
			custom.UnlockValue = "1500";
			Assert.Equal (0L, custom.GetIntUnlockValue ());
			// Achievement and Daily unlocks count as claim customs; Gem does not.
			Assert.True (custom.IsClaimCustom ());
			custom.UnlockType = PlayerCustomUnlockType.Daily;
			Assert.True (custom.IsClaimCustom ());
			Assert.False (custom.IsCoin () || custom.IsLearning ());

			custom.Gender = PlayerCustomGender.Both;
			Assert.True (custom.ForMale () && custom.ForFemale ());
			custom.Gender = PlayerCustomGender.Female;
			Assert.False (custom.ForMale ());
			// Gender is matched exactly: lower-case "female" is neither male nor female, while
			// Both answers true to both.
			custom.Gender = "female";
			Assert.False (custom.ForMale () || custom.ForFemale ());

			custom.ImageName = "suit01";
			custom.Type = PlayerCustomType.Body;
			// The sprite name is ImageName plus a per-type suffix, e.g. "suit01" with Body gives
			// "suit01_stand_body_front_3". An unknown type such as "Shoes" gives an empty string.
			Assert.Equal ("suit01_stand_body_front_3", custom.GetDisplaySpriteName ());
			custom.Type = PlayerCustomType.Accessory;
			Assert.Equal ("suit01_accessory_front_3", custom.GetDisplaySpriteName ());
			custom.Type = PlayerCustomType.Head;
			Assert.Equal ("suit01_head_front_3", custom.GetDisplaySpriteName ());
			custom.Type = PlayerCustomType.Fire;
			Assert.Equal ("suit01_1", custom.GetDisplaySpriteName ());
			custom.Type = "Shoes";
			Assert.Equal (string.Empty, custom.GetDisplaySpriteName ());
		}

		/// <summary>
		/// Builds one gacha entry; rarity defaults to Normal, so only entries passed Bonus can
		/// become BonusItem.
		/// </summary>
		static EventGacha Gacha (int id, float chance, string rare = EventGachaItemRareType.Normal) {
			return new EventGacha { EventGachaId = id, Chance = chance, ItemRareType = rare };
		}

		[Fact]
		public void EventDataGachaPicks () {
			var eventData = new EventData { EventId = 3 };
			// With no gacha entries the pick is null rather than an exception.
			Assert.Null (eventData.GetRandomEventGacha ());
			Assert.Equal ("event_banner_3", eventData.BannerStr);
			eventData.EventId = 4;
			// BannerStr keeps "event_banner_3" after EventId changes to 4.
			Assert.Equal ("event_banner_3", eventData.BannerStr);

			Assert.Null (eventData.BonusItem);
			eventData.EventGachaList.Add (Gacha (1, 1f));
			eventData.EventGachaList.Add (Gacha (2, 1f, EventGachaItemRareType.Bonus));
			// BonusItem is null until an entry of Bonus rarity is added, then returns that entry
			// (id 2).
			Assert.Equal (2, eventData.BonusItem.EventGachaId);

			// Weighted: a total of 0 always takes the first entry of the shuffled copy, whose
			// order the seed fixes.
			var list = new List<EventGacha> { Gacha (1, 10f), Gacha (2, 10f), Gacha (3, 10f) };
			eventData.AssignCanGachaListAndTotalChance (list, 0f);
			// Each draw is preceded by the same seed, so the two picks must match. The last assert
			// shows that the caller's list keeps its order 1, 2, 3.
			UnityEngine.Random.InitState (7);
			int first = eventData.GetRandomEventGacha ().EventGachaId;
			UnityEngine.Random.InitState (7);
			Assert.Equal (first, eventData.GetRandomEventGacha ().EventGachaId);
			Assert.Equal (new[] { 1, 2, 3 }, list.ConvertAll (x => x.EventGachaId));

			// The draw is weighted: with the total equal to the sum, the heavy entry wins most
			// draws, whatever order the shuffle gives.
			eventData.AssignCanGachaListAndTotalChance (new List<EventGacha> { Gacha (1, 1f), Gacha (2, 99f) }, 100f);
			int heavy = 0;
			for (int seed = 0; seed < 100; seed++) {
				UnityEngine.Random.InitState (seed);
				heavy += eventData.GetRandomEventGacha ().EventGachaId == 2 ? 1 : 0;
			}
			// Weights 1 and 99 out of a total of 100 should give about 99 heavy picks in 100
			// seeds; the bound of 90 leaves room for chance, and the count is the failure message.
			Assert.True (heavy > 90, heavy.ToString ());

			// A total above every sum falls back to the uniform pick, which still reaches all.
			eventData.AssignCanGachaListAndTotalChance (new List<EventGacha> { Gacha (1, 1f), Gacha (2, 1f) }, 100f);
			var seen = new HashSet<int> ();
			for (int seed = 0; seed < 30; seed++) {
				UnityEngine.Random.InitState (seed);
				seen.Add (eventData.GetRandomEventGacha ().EventGachaId);
			}
			// Thirty seeds are enough for two equal entries to both appear under the uniform
			// fallback.
			Assert.Equal (2, seen.Count);

			eventData.AssignCanGachaListAndTotalChance (new List<EventGacha> (), 1f);
			// An empty list gives null even though the total is non-zero.
			Assert.Null (eventData.GetRandomEventGacha ());
		}

		[Fact]
		public void TapjoyPrefIndexes () {
			// Indexes are not the step numbers: step 004 takes 4 for male and 5 for female,
			// 019_fail takes 21, and 050 takes 54. Events outside the tutorial, known or unknown,
			// give 0.
			Assert.Equal (5, TapjoyEvent.GetPrefIndexByTapEvent (TapjoyEvent.tutorial_step_004_female));
			Assert.Equal (4, TapjoyEvent.GetPrefIndexByTapEvent (TapjoyEvent.tutorial_step_004_male));
			Assert.Equal (21, TapjoyEvent.GetPrefIndexByTapEvent (TapjoyEvent.tutorial_step_019_fail));
			Assert.Equal (31, TapjoyEvent.GetPrefIndexByTapEvent (TapjoyEvent.tutorial_step_028_tapx));
			Assert.Equal (54, TapjoyEvent.GetPrefIndexByTapEvent (TapjoyEvent.tutorial_step_050_open_index));
			Assert.Equal (58, TapjoyEvent.GetPrefIndexByTapEvent (TapjoyEvent.tutorial_step_054_claim_reward));
			Assert.Equal (0, TapjoyEvent.GetPrefIndexByTapEvent (TapjoyEvent.get_premium_unique_trader_nnn));
			Assert.Equal (0, TapjoyEvent.GetPrefIndexByTapEvent ("reach_japan_unlock"));
		}
	}
}
