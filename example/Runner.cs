/*
 * Runs a scene headlessly from text commands, each line turned into simulated input or an
 * inspection printed to the output. Run calls Start, which hands Scenes.Build to Host and loads
 * the scene, then feeds each line to Execute until input runs out or a quit is requested. Frames
 * advances Host in fixed 1/60 s steps, and input commands advance at least one frame so the game
 * can react. Active walks the live hierarchy depth first and yields only active objects, and
 * click, call and show search through it, so hidden objects cannot be found.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a scene from typed commands, one a line: wait, swipe, key, click, call, load, show, save.
/// </summary>
public static class Runner
{
	/// <summary>
	/// Fixed frame length; wait turns seconds into frames with it, so wait 0.5 gives 0.5 / (1/60) =
	/// 30 frames.
	/// </summary>
	const float Frame = 1 / 60f;

	public static void Start(string scene)
	{
		// Installed before the first LoadScene so that load already has the builder available.
		Host.SceneBuilder = Scenes.Build;
		Host.LoadScene(scene);
	}

	/// <summary>
	/// Runs until the end of input or Application.Quit.
	/// </summary>
	public static void Run(string scene, TextReader commands, TextWriter output)
	{
		Start(scene);
		string line;
		// Quit is checked before each read, so lines after a quit stay unread.
		while (!Host.QuitRequested && (line = commands.ReadLine()) != null)
		{
			// As in Unity, an exception in a click or call is printed and play goes on.
			try
			{
				Execute(line, output);
			}
			catch (Exception e)
			{
				// Call runs methods through MethodInfo.Invoke, which wraps their exceptions in
				// TargetInvocationException; printing the inner one shows the game code's own
				// error.
				output.WriteLine(e.InnerException ?? e);
			}
		}
	}

	static void Frames(int count)
	{
		// Also stops inside a long wait once the game asks to quit.
		for (int i = 0; i < count && !Host.QuitRequested; i++)
			Host.Frame(Frame);
	}

	public static void Execute(string line, TextWriter output)
	{
		// Splits only at the first space: "call Player Jump" gives "call" and "Player Jump". The
		// command word is case-insensitive, but the argument keeps its case.
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0].ToLowerInvariant())
		{
			// A blank or all-space line gives an empty word and does nothing.
			case "":
				break;
			case "wait":
				// Seconds are parsed in invariant culture and rounded to whole frames, so 0.1
				// gives 6 frames; a negative value runs no frames.
				Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Frame));
				break;
			case "swipe":
				Swipe(arg);
				break;
			case "key":
				// The name must match a KeyCode member exactly, or the parse throws and Run prints
				// it; the extra frame lets scripts see the press.
				Input.PressKey(Enum.Parse<KeyCode>(arg));
				Frames(1);
				break;
			case "click":
				// Matches on the object's name, so with duplicates the first in depth-first order
				// wins. The listeners run at once, with no frame advanced.
				Button button = Active().Select(go => go.GetComponent<Button>()).FirstOrDefault(b => b != null && b.name == arg);
				if (button == null)
					output.WriteLine("no active button " + arg);
				else
					button.onClick.Invoke();
				break;
			case "call":
				Call(arg, output);
				break;
			case "load":
				Application.LoadLevel(arg);
				Frames(1);
				break;
			case "show":
				Show(arg, output);
				break;
			case "save":
				output.WriteLine(arg + " " + DogGame.Get(arg).DecInt());
				break;
			default:
				output.WriteLine("unknown command " + line);
				break;
		}
	}

	/// <summary>
	/// One finger that begins, moves and ends over three frames, 300 pixels in the direction.
	/// </summary>
	static void Swipe(string direction)
	{
		Vector2 step;
		switch (direction)
		{
			case "up": step = new Vector2(0, 150); break;
			case "down": step = new Vector2(0, -150); break;
			case "left": step = new Vector2(-150, 0); break;
			case "right": step = new Vector2(150, 0); break;
			default: throw new ArgumentException("swipe up, down, left or right");
		}
		var start = new Vector2(500, 500);
		TouchPhase[] phases = { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended };
		for (int i = 0; i < phases.Length; i++)
		{
			Input.SetTouches(new Touch { fingerId = 0, position = start + step * i, phase = phases[i] });
			Frames(1);
		}
	}

	static System.Collections.Generic.IEnumerable<GameObject> Active(GameObject go = null)
	{
		foreach (GameObject root in go == null ? Host.Roots.ToArray() : new[] { go })
		{
			if (!root.activeInHierarchy)
				continue;
			yield return root;
			// Children are copied first so an object made or moved during the walk cannot break
			// the enumeration.
			foreach (Transform child in Enumerable.Range(0, root.transform.childCount).Select(root.transform.GetChild).ToArray())
			{
				foreach (GameObject found in Active(child.gameObject))
					yield return found;
			}
		}
	}

	/// <summary>
	/// call OBJECT METHOD [ARG]: a public method of a component on the named object; an ARG that
	/// names an object passes its transform.
	/// </summary>
	static void Call(string arg, TextWriter output)
	{
		string[] words = arg.Split(' ', 3);
		GameObject target = Active().FirstOrDefault(go => go.name == words[0]);
		string value = words.Length > 2 ? words[2] : null;
		foreach (Component c in target == null ? new Component[0] : target.GetComponents<Component>())
		{
			// The first component with a public method of that name and 0 or 1 parameters wins,
			// matching whether a value was given.
			MethodInfo m = c.GetType().GetMethods().FirstOrDefault(mi => mi.Name == words[1] && mi.GetParameters().Length == (value == null ? 0 : 1));
			if (m == null)
				continue;
			object[] args = null;
			if (value != null)
			{
				Type type = m.GetParameters()[0].ParameterType;
				GameObject named = Active().FirstOrDefault(go => go.name == value);
				// A Transform parameter is looked up as an object name and gets null if none is
				// active; other types are converted in invariant culture, so "2.5" becomes a
				// float.
				args = new[] { type == typeof(Transform) ? named?.transform : Convert.ChangeType(value, type, CultureInfo.InvariantCulture) };
			}
			m.Invoke(c, args);
			return;
		}
		output.WriteLine("no method " + arg);
	}

	static void Show(string name, TextWriter output)
	{
		output.WriteLine("timeScale " + Time.timeScale);
		GameObject root = name == string.Empty ? null : Active().FirstOrDefault(go => go.name == name);
		if (name != string.Empty && root == null)
		{
			output.WriteLine("no active object " + name);
			return;
		}
		foreach (GameObject go in Active(root))
		{
			int depth = 0;
			// Depth is counted up to the parent of the shown root, so that root prints at depth 0
			// with its children indented two spaces per level.
			Transform stop = root == null ? null : root.transform.parent;
			for (Transform t = go.transform.parent; t != stop; t = t.parent)
				depth++;
			string line = new string(' ', depth * 2) + go.name + " " + go.transform.position;
			float yaw = go.transform.rotation.eulerAngles.y;
			// eulerAngles.y lies in [0, 360), so yaw is printed only when it is more than half a
			// degree from 0 or 360: 90 prints "yaw 90", 359.8 prints nothing.
			if (Mathf.Abs(yaw) > 0.5f && Mathf.Abs(yaw - 360) > 0.5f)
				line += " yaw " + Mathf.Round(yaw);
			if (go.transform.localScale != Vector3.one)
				line += " scale " + go.transform.localScale;
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is Text text)
					line += text.enabled ? " text \"" + text.text + "\"" : " text off";
				else if (c is Image image)
					line += " image " + (image.sprite == null ? "none" : image.sprite.name) + " alpha " + image.alpha.ToString("0.00") + (image.enabled ? string.Empty : " off");
				else if (c is Animator animator)
					line += " anim " + animator.CurrentState;
			}
			output.WriteLine(line);
		}
		// Gizmos are listed only when the whole scene is shown.
		if (root != null)
			return;
		foreach (string gizmo in Host.Gizmos)
			output.WriteLine("gizmo " + gizmo);
	}
}
