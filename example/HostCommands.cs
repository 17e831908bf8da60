using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using IXNETEC.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Host {
	/// <summary>
	/// The player's input as the scene's buttons and fields would pass it on, and the screen as text.
	/// </summary>
	public static class HostCommands {
		public const float FrameSeconds = 0.1f;
		public const float SecondsPerLine = 1f;
		public const string Grammar = "click <Component>[#n] <Method> [arg] | type <Component>.<Field> <text> | wait <seconds> | quit";

		// The handler the scene wires to each input field's change.
		static readonly Dictionary<string, string> FieldChanged = new Dictionary<string, string> {
			{ "InitGamePanelView.PlayerNameText", "OnPlayerNameChanged" },
		};

		/// <summary>Runs one line, then a second of frames (none after quit); answers a note, if any, and the screen.</summary>
		public static string Run(string line) {
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			string rest = words.Length > 1 ? words[1] : "";
			string note;
			switch (words.FirstOrDefault()) {
				case "click":
					note = Click(rest.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries));
					break;
				case "type":
					note = TypeText(rest.Split(' ', 2));
					break;
				case "wait":
					Wait(float.Parse(rest, CultureInfo.InvariantCulture));
					return Screen();
				case "quit":
					UnityHost.SendApplicationQuit();
					return "";
				default:
					return "Commands: " + Grammar + "\n";
			}
			Wait(SecondsPerLine);
			return (note == null ? "" : note + "\n") + Screen();
		}

		public static void Wait(float seconds) {
			for (int i = Mathf.RoundToInt(seconds / FrameSeconds); i > 0; i--) {
				UnityHost.RunFrame(FrameSeconds);
			}
		}

		/// <summary>The n-th active component of that type name ("Name" or "Name#n"), in the scene's order.</summary>
		public static MonoBehaviour Find(string component) {
			string[] parts = component.Split('#');
			return UnityHost.Roots.SelectMany(root => root.GetComponentsInChildren<MonoBehaviour>())
				.Where(c => c.GetType().Name == parts[0]).ElementAtOrDefault(parts.Length > 1 ? int.Parse(parts[1]) : 0);
		}

		static string Click(string[] words) {
			if (!UnityEngine.Object.FindObjectOfType<ViewManager>().Raycaster.enabled) {
				return "(input is off: click ignored)";
			}
			MonoBehaviour target = Find(words[0]);
			if (target == null) {
				return "(no active " + words[0] + ")";
			}
			int given = words.Length > 2 ? 1 : 0;
			MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == words[1]
				&& m.GetParameters().Count(p => !p.IsOptional) <= given && m.GetParameters().Length >= given);
			if (method == null) {
				return "(" + words[0] + " has no method " + words[1] + (given > 0 ? " taking an argument)" : ")");
			}
			// On<X>Click and <X>Click are wired to the view's button <X> (its field, or with Btn written Button, else a button of that
			// name in it): a hidden or disabled one can't be clicked.
			string buttonName = words[1].EndsWith("Click") ? words[1][(words[1].StartsWith("On") ? 2 : 0)..^5] : "";
			object button = (target.GetType().GetField(buttonName) ?? target.GetType().GetField(buttonName.Replace("Btn", "Button")))?.GetValue(target);
			GameObject buttonObject = button as GameObject ?? (button as Component)?.gameObject
				?? target.GetComponentsInChildren<Button>(true).FirstOrDefault(b => b.name == buttonName)?.gameObject;
			if (buttonObject != null && (!buttonObject.activeInHierarchy || button is Selectable { interactable: false })) {
				return "(" + buttonObject.name + " is not shown: click ignored)";
			}
			object[] args = method.GetParameters().Select((p, i) => i < given ? Parse(words[2], p.ParameterType) : Type.Missing).ToArray();
			method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			return null;
		}

		static object Parse(string text, Type type) {
			return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		static string TypeText(string[] words) {
			string[] parts = words[0].Split('.');
			MonoBehaviour target = Find(parts[0]);
			if (target == null) {
				return "(no active " + parts[0] + ")";
			}
			var field = (InputField)target.GetType().GetField(parts[1]).GetValue(target);
			field.text = words.Length > 1 ? words[1] : "";
			if (FieldChanged.TryGetValue(target.GetType().Name + "." + parts[1], out string handler)) {
				target.GetType().GetMethod(handler).Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			return null;
		}

		/// <summary>Every active object's text, input (in brackets), sprite (in angle brackets) and button, indented by depth;
		/// an object is listed when it or something under it shows anything.</summary>
		public static string Screen() {
			var screen = new StringBuilder();
			foreach (GameObject root in UnityHost.Roots) {
				Print(root, 0, screen);
			}
			return screen.ToString();
		}

		static bool Print(GameObject obj, int depth, StringBuilder screen) {
			if (!obj.activeSelf) {
				return false;
			}
			int start = screen.Length;
			string shown = string.Join(" ", obj.GetComponents<Component>().Select(Show).Where(s => s != null));
			screen.Append(' ', depth * 2).Append(obj.name).Append(shown.Length > 0 ? ": " + shown : "").Append('\n');
			bool any = shown.Length > 0;
			foreach (Transform child in obj.transform) {
				any |= Print(child.gameObject, depth + 1, screen);
			}
			if (!any) {
				screen.Length = start;
			}
			return any;
		}

		static string Show(Component c) {
			switch (c) {
				case Text text when text.text.Length > 0:
					return "\"" + text.text.Replace("\n", "\\n") + "\"";
				case InputField input:
					return "[" + input.text + "]";
				case Image image when image.sprite != null:
					return "<" + image.sprite.name + ">";
				case Button:
					return "(button)";
			}
			return null;
		}
	}
}
