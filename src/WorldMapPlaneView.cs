/*
 * Plane marker on the world map; its RectTransform property looks up and caches the component on
 * first access.
 */
using UnityEngine;
using UnityEngine.UI;
using IXNETEC;
using IXNETEC.Business;

public class WorldMapPlaneView : MonoBehaviour {
	public Image ImagePlane;
	public Image ImageDot;
	private RectTransform _rect;

	public WorldMapPlaneView () : base () {}

	public RectTransform RectTransform {
		get {
			if (_rect == null) {
				_rect = GetComponent<RectTransform>();
			}
			return _rect;
		}
	}
}
