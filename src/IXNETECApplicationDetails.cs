/*
 * CurrentDetails deserializes the ApplicationDetails text asset on first access and returns that
 * same instance afterwards. GameManager compares its ApplicationVersion with the version last
 * stored.
 */
using System.Text.Json;
using UnityEngine;

namespace IXNETEC {
	/// <summary>
	/// Build settings read once from Resources/ApplicationDetails.json.
	/// </summary>
	public class IXNETECApplicationDetails {
		private static IXNETECApplicationDetails _currentDetails;

		public string ApplicationVersion {
			get;
			set;
		}
		public bool EnableCheat {
			get;
			set;
		}

		public static IXNETECApplicationDetails CurrentDetails {
			get {
				if (_currentDetails == null) {
					TextAsset json = (TextAsset)Resources.Load("ApplicationDetails");
					_currentDetails = JsonSerializer.Deserialize<IXNETECApplicationDetails>(json.text);
				}
				return _currentDetails;
			}
		}
	}
}
