// The host's commands, as a player gives them: wait, click a named object, touch the screen, look at
// what is shown. Program reads them from standard input; tests may call them directly.
using System;
using System.Globalization;
using Telretor;
using UnityEngine;
using UnityEngine.EventSystems;
using Button = Telretor.Entities.Button;
using Object = UnityEngine.Object;
using Text = Telretor.Entities.Text;

namespace Host
{
	public static class Commands
	{
		static readonly string[] Usage = { "wait SECONDS", "click NAME", "press X Y", "move X Y", "release", "show", "quit" };

		/// <summary>
		/// Runs one command line; false for quit. Time passes only with wait. A mistyped command or an
		/// unknown name is reported and ignored; lines starting with # are comments.
		/// </summary>
		public static bool Run(string line)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string command = w.Length > 0 ? w[0] : "";
			try
			{
				if (command == "wait" && w.Length == 2 && double.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds) && seconds >= 0)
					Player.Run(seconds);
				else if (command == "click" && w.Length >= 2)
					Click(string.Join(" ", w, 1, w.Length - 1));
				else if ((command == "press" || command == "move") && w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
					Touch(command == "press", new Vector2(x, y));
				else if (command == "release" && w.Length == 1)
					Release();
				else if (command == "show" && w.Length == 1)
					Show();
				else if (command == "quit" && w.Length == 1)
					return false;
				else if (Array.Find(Usage, u => u.Split(' ')[0] == command) is string usage)
					Console.WriteLine("usage: " + usage);
				else if (command != "" && !command.StartsWith("#"))
					Console.WriteLine("unknown command: " + string.Join(" ", w) + " (commands: " + string.Join(" | ", Usage) + ")");
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		/// <summary>A touch on the full-screen touch area at pixel position (origin bottom-left): press puts a finger down, move drags it.</summary>
		public static void Touch(bool press, Vector2 position)
		{
			bool held = Input.GetMouseButton(0);
			if (!press && !held)
			{
				Console.WriteLine("move: nothing is pressed (press X Y first)");
				return;
			}
			Input.SetPointer(position, true);
			if (held)
				Scene.touch.OnMove();
			else
				Scene.touch.OnPointerDown(new PointerEventData(null));
		}

		/// <summary>Lifts the finger.</summary>
		public static void Release()
		{
			bool held = Input.GetMouseButton(0);
			Input.SetPointer(Input.mousePosition, false);
			if (held)
				Scene.touch.OnPointerUp(new PointerEventData(null));
		}

		/// <summary>
		/// Pointer down, up and click on the active object of that name (its current name or the field it
		/// was built for). When several are active, the last one inside an active popup wins (popups lie
		/// over the screens), else the first found. The handlers are those of the object or its nearest parent.
		/// False when there is no such button.
		/// </summary>
		public static bool Click(string name)
		{
			GameObject first = null, inPopup = null;
			foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
				if (go.name == name || Scene.names.TryGetValue(go, out string built) && built == name)
				{
					first = first ?? go;
					if (Parent<Telretor.Popups.Popup>(go) != null)
						inPopup = go;
				}
			GameObject target = inPopup ?? first;
			if (target == null)
			{
				Console.WriteLine("click: no active object named " + name);
				return false;
			}
			PointerEventData data = new PointerEventData(null) { position = Input.mousePosition };
			IPointerClickHandler click = Parent<IPointerClickHandler>(target);
			if (click == null)
			{
				Console.WriteLine("click: " + name + " is not a button");
				return false;
			}
			Parent<IPointerDownHandler>(target)?.OnPointerDown(data);
			Parent<IPointerUpHandler>(target)?.OnPointerUp(data);
			click.OnPointerClick(data);
			return true;
		}

		static T Parent<T>(GameObject go) where T : class
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.GetComponent<T>() != null)
					return t.GetComponent<T>();
			return null;
		}

		/// <summary>
		/// The game state and the coins held, then each active screen and popup with its visible texts and buttons (active,
		/// not faded out or scaled to nothing), then the visible texts outside them (frame counter, version, coin counter).
		/// </summary>
		public static void Show()
		{
			Console.WriteLine("state " + Scene.controller.state);
			Console.WriteLine("coins " + Scene.controller.counter.values.currency);
			foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
			{
				Component part = go.GetComponent<Telretor.Screens.Screen>() ?? (Component)go.GetComponent<Telretor.Popups.Popup>();
				if (part == null)
					continue;
				Console.WriteLine((part is Telretor.Screens.Screen ? "screen " : "popup ") + Name(go, null) + " (" + part.GetType().Name + ")");
				foreach (Text text in go.GetComponentsInChildren<Text>())
					if (Parent<Button>(text.gameObject) == null && Visible(text))
						Console.WriteLine("  text " + Name(text.gameObject, go) + ": " + Value(text));
				foreach (Button button in go.GetComponentsInChildren<Button>())
					if (Visible(button))
					{
						Text label = button.GetComponentInChildren<Text>();
						Console.WriteLine("  button " + Name(button.gameObject, button.transform.parent.gameObject) + (label != null ? " [" + Value(label) + "]" : "") + (button.IsInteractable() ? "" : " (disabled)"));
					}
			}
			foreach (Text text in Object.FindObjectsOfType<Text>())
				if (Parent<Telretor.Screens.Screen>(text.gameObject) == null && Parent<Telretor.Popups.Popup>(text.gameObject) == null && Parent<Button>(text.gameObject) == null && Visible(text))
					Console.WriteLine("text " + Name(text.gameObject, null) + ": " + Value(text));
		}

		/// <summary>The names the objects were built with, from below root down to the object (e.g. score/text).</summary>
		static string Name(GameObject go, GameObject root)
		{
			string name = Scene.names.TryGetValue(go, out string built) ? built : go.name;
			Transform parent = go.transform.parent;
			return root == null || parent == null || parent.gameObject == root ? name : Name(parent.gameObject, root) + "/" + name;
		}

		static bool Visible(Node node) => node.GetFade() > 0.01f && node.transform.localScale.x != 0;

		static string Value(Text text) => text.GetComponent<UnityEngine.UI.Text>().text;
	}
}
