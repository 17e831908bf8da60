/*
 * Sizes a trader's head or body image for a UI cell by passing its scale constant to AdjustImage,
 * which resets the image to native size, scales it, then sets only its vertical position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IXNETEC.Common {
	/// <summary>
	/// Fits trader art into UI cells: native size, scaled down, lifted by offsetY.
	/// </summary>
	public static class CommonUIFunction {
		public const float TraderHeadScale = 0.5f;
		public const float TraderBodyScale = 0.5f;

		public static void AdjustTraderHeadImage(Image image, float offsetY) {
			AdjustImage(image, TraderHeadScale, offsetY);
		}
		public static void AdjustTraderBodyImage(Image image, float offsetY) {
			AdjustImage(image, TraderBodyScale, offsetY);
		}

		private static void AdjustImage(Image image, float scale, float offsetY) {
			image.SetNativeSize();
			RectTransform rect = image.rectTransform;
			// The scale is applied after SetNativeSize, so repeated calls don't compound: a
			// 200×300 sprite always ends at 100×150 with scale 0.5.
			rect.sizeDelta = rect.sizeDelta * scale;
			rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, offsetY);
		}
	}
}
