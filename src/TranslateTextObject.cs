using System;
using UnityEngine.UI;

namespace AssemblyCSharp {
	/// <summary>
	/// A label and the key of the text it shows, set in the scene for a tutorial dialog.
	/// </summary>
	[Serializable]
	public class TranslateTextObject {
		public Text TranslateText;
		public string TextValue;
	}
}
