using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace IXNETEC {
	/// <summary>
	/// Draws a price series in a Width × Height box: point i sits at x = i/(count−1)·Width and
	/// y = (price − min)/(max − min)·Height. The last real point carries the yellow line and its
	/// message; the forecast points after it are drawn faded. The green line marks a target price
	/// and the shade covers the side of it ("High": above, "Low": below) that wins.
	/// </summary>
	public class IndexChart : MonoBehaviour {
		public float Width = 300f;
		public float Height = 150f;
		public GameObject PointContainer;
		public Image GreenLineImage;
		public GameObject YellowLineContainer;
		public Text YellowLineText;
		public Text ValueText;
		public Image ShadeImage;

		private readonly List<Image> _points = new List<Image>();
		private long _max;
		private long _min;

		public string YellowLineMessage {
			get;
			set;
		}

		public void Init(int pointCount, long max, long min) {
			_max = max;
			_min = min;
			foreach (Image point in _points) {
				Destroy(point.gameObject);
			}
			_points.Clear();
			for (int i = 0; i < pointCount; i++) {
				Image point = new GameObject("Point" + i).AddComponent<Image>();
				point.transform.SetParent(PointContainer.transform);
				_points.Add(point);
			}
		}

		/// <summary>Places the points; color is "white", "lime" or "red"; valueText labels the last point when given.</summary>
		public void RefreshChart(long[] points, int forecastCount, string color, string valueText = null) {
			Color pointColor = color == "lime" ? new Color(0f, 1f, 0f) : color == "red" ? new Color(1f, 0f, 0f) : Color.white;
			int lastReal = points.Length - 1 - forecastCount;
			for (int i = 0; i < points.Length; i++) {
				_points[i].rectTransform.anchoredPosition = PointPosition(i, points[i]);
				_points[i].color = i > lastReal ? new Color(pointColor.r, pointColor.g, pointColor.b, 0.5f) : pointColor;
			}
			YellowLineContainer.GetComponent<RectTransform>().anchoredPosition = PointPosition(lastReal, points[lastReal]);
			YellowLineText.text = YellowLineMessage;
			ValueText.gameObject.SetActive(valueText != null);
			ValueText.text = string.Format("<color={0}>{1}</color>", color, valueText);
			ValueText.rectTransform.anchoredPosition = PointPosition(points.Length - 1, points[points.Length - 1]);
		}

		public void SetGreenLine(long price) {
			GreenLineImage.rectTransform.anchoredPosition = new Vector2(0f, PriceY(price));
		}

		/// <summary>Shades from the green line up ("High") or down ("Low"); null hides the shade.</summary>
		public void SetShade(string lotType) {
			ShadeImage.gameObject.SetActive(lotType != null);
			float lineY = GreenLineImage.rectTransform.anchoredPosition.y;
			RectTransform rect = ShadeImage.rectTransform;
			if (lotType == "High") {
				rect.anchoredPosition = new Vector2(0f, lineY);
				rect.sizeDelta = new Vector2(Width, Height - lineY);
			} else if (lotType == "Low") {
				rect.anchoredPosition = Vector2.zero;
				rect.sizeDelta = new Vector2(Width, lineY);
			}
		}

		private Vector2 PointPosition(int index, long price) {
			return new Vector2(_points.Count > 1 ? index * Width / (_points.Count - 1) : 0f, PriceY(price));
		}

		private float PriceY(long price) {
			return (price - _min) / (float)(_max - _min) * Height;
		}
	}
}
