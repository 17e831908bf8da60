/*
 * Holds the game's fixed data rows, one list or config per JSON key, and builds them in one step:
 * Load reads the GameData text asset from Resources and lets System.Text.Json fill each settable
 * property whose name matches a key. A key missing from the JSON leaves its property null rather
 * than an empty list.
 */
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace IXNETEC.Business {
	/// <summary>
	/// The game's data rows, read from Resources/GameData.json (one list per JSON key).
	/// </summary>
	public class GameData {
		public GeneralConfig GeneralConfig {
			get;
			set;
		}

		public InitialConfig InitialConfig {
			get;
			set;
		}

		public List<WorldMap> WorldMaps {
			get;
			set;
		}

		public List<Investor> Investors {
			get;
			set;
		}

		public List<InvestorLocationData> InvestorLocations {
			get;
			set;
		}

		public List<Trader> Traders {
			get;
			set;
		}

		public List<TraderDialog> TraderDialogs {
			get;
			set;
		}

		public List<Skill> Skills {
			get;
			set;
		}

		public List<SkillUpgrade> SkillUpgrades {
			get;
			set;
		}

		public List<PlayerCustom> PlayerCustoms {
			get;
			set;
		}

		public List<Tutorial> Tutorials {
			get;
			set;
		}

		public List<StoreProduct> StoreProducts {
			get;
			set;
		}

		public List<StoreProductBundle> StoreProductBundles {
			get;
			set;
		}

		public List<Decoration> Decorations {
			get;
			set;
		}

		public List<IndexCompany> IndexCompanies {
			get;
			set;
		}

		public List<IndexRecommendationConfig> IndexRecommendationConfigs {
			get;
			set;
		}

		public List<IndexChartPattern> IndexChartPatterns {
			get;
			set;
		}

		public List<DailyBonus> DailyBonuses {
			get;
			set;
		}

		public List<Mail> Mails {
			get;
			set;
		}

		/// <summary>
		/// A missing GameData asset, or one that isn't a TextAsset, makes the cast null and the
		/// read of text throw; each call parses anew and returns a new instance.
		/// </summary>
		public static GameData Load () {
			return JsonSerializer.Deserialize<GameData> ((Resources.Load ("GameData") as TextAsset).text);
		}
	}
}
