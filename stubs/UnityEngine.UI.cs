// Stands in for Unity UI (UnityEngine.UI), the event system (UnityEngine.EventSystems), sprite atlases
// (UnityEngine.U2D) and the Analytics, SceneManagement and Assertions modules (declared, empty).
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems {
	public abstract class UIBehaviour : MonoBehaviour {
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public class EventSystem : UIBehaviour {
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject { get; private set; }
		/// <summary>
		/// Only records the object; Unity also sends OnDeselect and OnSelect to the handlers on the
		/// old and new selection.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected) {
			currentSelectedGameObject = selected;
		}
		void OnEnable() {
			current = this;
		}
	}
}

namespace UnityEngine.UI {
	public abstract class Graphic : UIBehaviour {
		public Color color = Color.white;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Text : Graphic {
		public string text = "";
		public int fontSize = 14;
		/// <summary>
		/// Here this is the line count times fontSize; Unity measures the text as laid out with its
		/// font, including wrapping and line spacing.
		/// </summary>
		public float preferredHeight => string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length * fontSize;
	}

	public class Image : Graphic {
		public Sprite sprite;
		public void SetNativeSize() {
			if (sprite != null) {
				rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
			}
		}
	}

	public class RawImage : Graphic {
	}

	public class Selectable : UIBehaviour {
		public bool interactable = true;
	}
	public class Button : Selectable {
	}
	public class InputField : Selectable {
		public string text = "";
	}

	public abstract class LayoutGroup : UIBehaviour {
	}
	public class VerticalLayoutGroup : LayoutGroup {
	}
	public class GridLayoutGroup : LayoutGroup {
	}

	public class LayoutElement : UIBehaviour {
		public float minHeight = -1f;
	}

	public class ScrollRect : UIBehaviour {
		public RectTransform content;
		public float verticalNormalizedPosition = 1f;
	}

	public class GraphicRaycaster : UIBehaviour {
	}
}

namespace UnityEngine.U2D {
	// Art is missing: every sprite asked for is a blank 100 x 100 placeholder of that name.
	public class SpriteAtlas : Object {
		public Sprite GetSprite(string name) => name == null ? null : new Sprite(name, new Rect(0, 0, 100, 100));
	}
}

namespace UnityEngine.Analytics {
	internal static class AnalyticsNamespace {
	}
}

namespace UnityEngine.SceneManagement {
	internal static class SceneManagementNamespace {
	}
}

namespace UnityEngine.Assertions {
	internal static class AssertionsNamespace {
	}
}
