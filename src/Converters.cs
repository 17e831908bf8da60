using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using IXNETEC.Services;

namespace IXNETEC {
	/// <summary>
	/// Text and size helpers the views share.
	/// </summary>
	public static class Converters {
		private static readonly string[] NumberUnits = { "K", "M", "B", "T" };

		/// <summary>1234 gives "1.2K", 5600000 "5.6M"; the digit after the point is cut, not rounded.</summary>
		public static string ShortenNumberText(this long value) {
			if (value < 1000) {
				return value.ToString(CultureInfo.InvariantCulture);
			}
			int unit = -1;
			long divisor = 1;
			while (unit < NumberUnits.Length - 1 && value / divisor >= 1000) {
				divisor *= 1000;
				unit++;
			}
			double shortened = Math.Floor(value * 10.0 / divisor) / 10.0;
			return shortened.ToString("0.#", CultureInfo.InvariantCulture) + NumberUnits[unit];
		}

		/// <summary>
		/// withUnits: "1h 05m" from the largest non-zero unit on, `units` units long (d, h, m, s);
		/// otherwise a clock, "1:02:05" or "2:05" under an hour.
		/// </summary>
		public static string UnitTimerText(this int seconds, bool withUnits = false, int units = 2) {
			TimeSpan time = TimeSpan.FromSeconds(Math.Max(0, seconds));
			if (!withUnits) {
				int hours = (int)time.TotalHours;
				return hours > 0 ? string.Format("{0}:{1:00}:{2:00}", hours, time.Minutes, time.Seconds)
					: string.Format("{0}:{1:00}", time.Minutes, time.Seconds);
			}
			int[] values = { time.Days, time.Hours, time.Minutes, time.Seconds };
			string[] names = { "d", "h", "m", "s" };
			int first = 0;
			while (first < values.Length - 1 && values[first] == 0) {
				first++;
			}
			List<string> parts = new List<string>();
			for (int i = first; i < values.Length && parts.Count < units; i++) {
				parts.Add((i == first ? values[i].ToString() : values[i].ToString("00")) + names[i]);
			}
			return string.Join(" ", parts);
		}

		/// <summary>65.00001f gives "65", 12.345f gives "12.3".</summary>
		public static string FloatText(float value) {
			return value.ToString("0.#", CultureInfo.InvariantCulture);
		}

		/// <summary>The sprite's size scaled to fit inside maxWidth × maxHeight, keeping its shape.</summary>
		public static Vector2 GetSpriteResize(Sprite sprite, float maxWidth, float maxHeight) {
			float scale = Math.Min(maxWidth / sprite.rect.width, maxHeight / sprite.rect.height);
			return new Vector2(sprite.rect.width * scale, sprite.rect.height * scale);
		}

		public static void SetSize(this RectTransform rect, Vector2 size) {
			rect.sizeDelta = size;
		}
		public static void SetWidth(this RectTransform rect, float width) {
			rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);
		}
		public static void SetHeight(this RectTransform rect, float height) {
			rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
		}
		public static float GetWidth(this RectTransform rect) {
			return rect.sizeDelta.x;
		}
		public static float GetHeight(this RectTransform rect) {
			return rect.sizeDelta.y;
		}

		/// <summary>The key's text in the loaded language; the key itself when it has none.</summary>
		public static string GetTranslatedMessage(this string key) {
			string text;
			return UserService.Translations.TryGetValue(key, out text) ? text : key;
		}
	}
}
