/*
 * Holds one event's data and its gacha pool, and draws weighted random gacha entries. A caller
 * must first call AssignCanGachaListAndTotalChance to supply the drawable list and its total
 * weight; until then GetRandomEventGacha returns null. EventGachaList, BonusItem and BannerStr are
 * each built on first read and cached.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace IXNETEC.Business {
	public class EventData {
		
		public int EventId {
			get;
			set;
		}
		
		public string EventName {
			get;
			set;
		}
		
		public long EventStartBuyTime {
			get;
			set;
		}
		
		public long EventEndTime {
			get;
			set;
		}
		
		private List<EventGacha> _eventGachaList;
		public List<EventGacha> EventGachaList {
			get {
				if (_eventGachaList == null) {
					_eventGachaList = new List<EventGacha>();
				}
				
				return _eventGachaList;
			}
		}
		
		private EventGacha _bonusItem;
		/// <summary>
		/// The first Bonus entry is cached once it is found; if no such entry exists, the lookup
		/// runs again on every read.
		/// </summary>
		public EventGacha BonusItem {
			get {
				if (_bonusItem == null) {
					_bonusItem = EventGachaList.Where(x => x.ItemRareType == EventGachaItemRareType.Bonus).FirstOrDefault();
				}
				
				return _bonusItem;
			}
		}
		
		private float _totalChance = -1;
		public float TotalChance {
			get {
				return _totalChance;
			}
		}

		/// <summary>
		/// Weighted draw: roll a value between 0 and TotalChance, shuffle the pool, then subtract
		/// each weight in turn until the roll fits. Example: with shuffled weights 5, 2, 3 and a
		/// roll of 6.5, the 5 is skipped (1.5 left) and the item weighted 2 is returned.
		/// </summary>
		public EventGacha GetRandomEventGacha() {
			if (!InitedRandomList) {
				return null;
			}

				var randomChance = UnityEngine.Random.Range (0f, TotalChance);
		var chanceEggList = CanGachaList.OrderBy (x => UnityEngine.Random.value).ToList ();
				if (chanceEggList.Count > 0) {
					for (int ctr = 0; ctr < chanceEggList.Count; ctr++) {
						if (randomChance <= chanceEggList [ctr].Chance) {
							return chanceEggList [ctr];
						} else {
							randomChance -= chanceEggList [ctr].Chance;
						}
					}
					// Reached only when the roll is larger than every remaining weight, for
					// example when TotalChance is greater than their sum; it then picks uniformly
					// at random.
					return chanceEggList [UnityEngine.Random.Range (0, chanceEggList.Count)];
				}
			return null;
		}
		
		private bool _initedRandomList;
		public bool InitedRandomList {
			get {
				return _initedRandomList;
			}
		}
		
		private List<EventGacha> _canGachaList;
		public List<EventGacha> CanGachaList {
			get {
				return _canGachaList;
			}
		}
		
		/// <summary>
		/// The flag is set here; the list and total are stored exactly as given, and the total is
		/// not computed from the list.
		/// </summary>
		public void AssignCanGachaListAndTotalChance(List<EventGacha> canGachaList, float chance) {
			_initedRandomList = true;
			_canGachaList = canGachaList;
			_totalChance = chance;
		}
		
		private string _bannerStr;
		public string BannerStr {
			get {
				if (string.IsNullOrEmpty (_bannerStr)) {
					// EventId 4 gives "event_banner_4". The result is cached, so a later change to
					// EventId is not reflected.
					_bannerStr = string.Format ("event_banner_{0}", EventId);
				}
				return _bannerStr;
			}
		}
	}
}
