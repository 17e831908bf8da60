// Stands in for the Tapjoy Unity SDK 12.x (offerwall placements, virtual currency, event tracking).
using System;
using System.Collections.Generic;

namespace TapjoyUnity {
	public static class Tapjoy {
		public static event Action OnConnectSuccess;
		public static event Action OnConnectFailure;
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;
		public static event Action<string, int> OnSpendCurrencyResponse;
		public static event Action<string> OnSpendCurrencyResponseFailure;

		public static bool IsConnected { get; private set; }
		// The offerwall currency the player holds; tests set it.
		public static int Balance { get; set; }
		public static List<string> TrackedEvents { get; } = new List<string>();

		// The host scene calls this as the plugin component would.
		public static void Connect() {
			IsConnected = true;
			OnConnectSuccess?.Invoke();
		}

		// Keeps the subscribers.
		public static void Reset() {
			IsConnected = false;
			Balance = 0;
			TrackedEvents.Clear();
			TapjoyDispatcher.Pending.Clear();
		}

		public static void GetCurrencyBalance() {
			TapjoyDispatcher.Later(() => OnGetCurrencyBalanceResponse?.Invoke("Gems", Balance));
		}

		public static void SpendCurrency(int amount) {
			TapjoyDispatcher.Later(() => {
				if (amount <= Balance) {
					Balance -= amount;
					OnSpendCurrencyResponse?.Invoke("Gems", Balance);
				} else {
					OnSpendCurrencyResponseFailure?.Invoke("Balance too low");
				}
			});
		}

		public static void TrackEvent(string name, long value) {
			Console.WriteLine("Tapjoy event: " + name);
			TrackedEvents.Add(name);
		}
	}

	public class TJPlacement {
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement> OnContentDismiss;

		private string _name;
		private bool _contentAvailable;

		public static TJPlacement CreatePlacement(string name) {
			return new TJPlacement { _name = name };
		}

		public string GetName() {
			return _name;
		}

		public bool IsContentAvailable() {
			return _contentAvailable;
		}

		// The offerwall always has content once connected.
		public void RequestContent() {
			bool connected = Tapjoy.IsConnected;
			TapjoyDispatcher.Later(() => {
				if (!connected) {
					OnRequestFailure?.Invoke(this, "not connected");
					return;
				}
				_contentAvailable = true;
				OnRequestSuccess?.Invoke(this);
			});
		}

		// Shown, and dismissed on the next frame.
		public void ShowContent() {
			Console.WriteLine("Tapjoy placement shown: " + _name);
			_contentAvailable = false;
			TapjoyDispatcher.Later(() => OnContentDismiss?.Invoke(this));
		}
	}

	// The SDK answers later, as the real one does: each response is raised on the next frame.
	internal class TapjoyDispatcher : UnityEngine.MonoBehaviour {
		internal static readonly Queue<Action> Pending = new Queue<Action>();
		static TapjoyDispatcher _instance;

		internal static void Later(Action response) {
			if (_instance == null) {
				_instance = new UnityEngine.GameObject("[Tapjoy]").AddComponent<TapjoyDispatcher>();
			}
			Pending.Enqueue(response);
		}

		void Update() {
			for (int n = Pending.Count; n > 0; n--) {
				Pending.Dequeue()();
			}
		}
	}
}
