// The host's part: the reader of the user's input. One command a line drives the running game the way a
// player's touches, the device's keys and the scene's event triggers would:
//   wait S                     game seconds pass (frames of 1/30 s)
//   call PATH Type.method [ARG] a public handler with at most one argument, as a button or an event
//                              trigger calls it (int, float, bool, enum name, text; "quoted text" may hold spaces)
//   click PATH                 a pointer press on an AnimatedButton or Button, then one frame
//   press NAME / release NAME  a touch button of the match (CrossPlatformInput), then one frame
//   axis NAME V                a stick axis
//   pointer X Y                the pointer's position (screen pixels)
//   up                         the pointer is released, then one frame
//   key NAME                   a key (KeyCode name, e.g. Escape), then one frame
//   touch PATH PATH            two colliders meet (OnTriggerEnter both ways)
//   show PATH                  the object's subtree: active, panel visibility, texts, sprites, fills...
//   pref KEY                   a saved value
//   quit                       Application.Quit
// Blank lines and lines starting with # are skipped; each command is echoed as "> line". A PATH is
// "/Root/Child/..." (active or not); a name may end in [n] for the n-th (from 0) of same-named
// siblings, e.g. /Canvas/TeamGUI/Grid/Slot(Clone)[2].
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Host
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>Runs every command of the input, until its end or until the game quits.</summary>
	public static void Run(TextReader input, TextWriter output)
	{
		string line;
		while (!Engine.Quit && (line = input.ReadLine()) != null) {
			Execute(line, output);
		}
	}

	/// <summary>Runs one command line. Errors print a line starting with "error:" and are otherwise ignored.</summary>
	public static void Execute(string line, TextWriter output)
	{
		string trimmed = line.Trim();
		if (trimmed.Length == 0 || trimmed.StartsWith("#"))
			return;
		output.WriteLine("> " + trimmed);
		List<string> words = Split(trimmed);
		string command = words[0].ToLowerInvariant();
		List<string> args = words.GetRange(1, words.Count - 1);
		try {
			switch (command) {
			case "wait":
				Need(args, 1, "wait SECONDS");
				Engine.Wait(ParseFloat(args[0]));
				break;
			case "call":
				Call(args, output);
				break;
			case "click":
				Need(args, 1, "click PATH");
				Click(args[0], output);
				break;
			case "press":
				Need(args, 1, "press NAME");
				CrossPlatformInputManager.SetButtonDown(args[0]);
				Engine.Step(1);
				break;
			case "release":
				Need(args, 1, "release NAME");
				CrossPlatformInputManager.SetButtonUp(args[0]);
				Engine.Step(1);
				break;
			case "axis":
				Need(args, 2, "axis NAME VALUE");
				CrossPlatformInputManager.SetAxis(args[0], ParseFloat(args[1]));
				break;
			case "pointer":
				Need(args, 2, "pointer X Y");
				Input.SetMousePosition(new Vector3(ParseFloat(args[0]), ParseFloat(args[1]), 0));
				break;
			case "up":
				Input.ReleaseMouse();
				Engine.Step(1);
				break;
			case "key":
				Need(args, 1, "key NAME");
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true));
				Engine.Step(1);
				break;
			case "touch":
				Need(args, 2, "touch PATH PATH");
				Engine.Contact(FindCollider(args[0]), FindCollider(args[1]));
				break;
			case "show":
				Need(args, 1, "show PATH");
				Show(Find(args[0]).transform, 0, output);
				break;
			case "pref":
				Need(args, 1, "pref KEY");
				object value = PlayerPrefs.GetAny(args[0]);
				output.WriteLine(args[0] + " = " + (value == null ? "(none)" : Format(value)));
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				throw new HostError("unknown command '" + words[0] + "' (wait, call, click, press, release, axis, pointer, up, key, touch, show, pref, quit)");
			}
		} catch (HostError e) {
			output.WriteLine("error: " + e.Message);
		} catch (Exception e) {
			Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
			output.WriteLine("error: " + inner.GetType().Name + ": " + inner.Message + Where(inner));
		}
	}

	/// <summary>A mistake in the input (not the game's): printed without a stack frame.</summary>
	class HostError : Exception
	{
		public HostError(string message) : base(message) {}
	}

	// ---- commands ----

	/// <summary>call PATH Type.method [arg]: the component of that type on the object, its public handler by name and argument count.</summary>
	static void Call(List<string> args, TextWriter output)
	{
		if (args.Count < 2 || args[1].IndexOf('.') <= 0)
			throw new HostError("usage: call PATH Type.method [arg]");
		GameObject go = Find(args[0]);
		string typeName = args[1].Substring(0, args[1].LastIndexOf('.'));
		string methodName = args[1].Substring(args[1].LastIndexOf('.') + 1);
		List<string> values = args.GetRange(2, args.Count - 2);

		Type type = FindType(typeName);
		Component component = FindComponent(go, type);
		if (component == null)
			throw new HostError(args[0] + " has no " + typeName);

		MethodInfo method = FindMethod(type, methodName, values.Count);
		ParameterInfo[] parameters = method.GetParameters();
		object[] converted = new object[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
			converted[i] = i < values.Count ? Convert(values[i], parameters[i].ParameterType) : parameters[i].DefaultValue;

		object result = method.Invoke(method.IsStatic ? null : component, converted);
		if (method.ReturnType != typeof(void))
			output.WriteLine("= " + (result == null ? "null" : Format(result)));
	}

	/// <summary>click PATH: a left press on every IPointerDownHandler of the object, then its Button's click, then one frame.</summary>
	static void Click(string path, TextWriter output)
	{
		GameObject go = Find(path);
		if (!go.activeInHierarchy)
			throw new HostError(path + " is not active");
		if (HiddenBy(go) != null) {
			// As on the device: a hidden panel's CanvasGroup lets no press through.
			output.WriteLine("(" + path + " is on the hidden " + HiddenBy(go).name + ": nothing happens)");
			Engine.Step(1);
			return;
		}
		bool any = false;
		foreach (Component c in go.GetComponents<Component>()) {
			if (c is IPointerDownHandler handler) {
				any = true;
				handler.OnPointerDown(new PointerEventData(null) { button = PointerEventData.InputButton.Left });
			}
		}
		Button button = go.GetComponent<Button>();
		if (button != null) {
			any = true;
			if (button.interactable)
				button.onClick.Invoke();
			else
				output.WriteLine("(" + path + " is not interactable: nothing happens)");
		}
		if (!any)
			output.WriteLine("(" + path + " has no button)");
		Engine.Step(1);
	}

	/// <summary>The object of the first CanvasGroup on the way up that blocks presses, or null.</summary>
	static GameObject HiddenBy(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent) {
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			if (group != null && !group.blocksRaycasts)
				return t.gameObject;
		}
		return null;
	}

	/// <summary>show PATH: one line an object, children indented under it.</summary>
	static void Show(Transform t, int depth, TextWriter output)
	{
		GameObject go = t.gameObject;
		StringBuilder line = new StringBuilder();
		line.Append(' ', depth * 2).Append(go.name);
		if (!go.activeSelf)
			line.Append(" (inactive)");
		Gui gui = go.GetComponent<Gui>();
		if (gui != null)
			line.Append(gui.is_visible ? " [visible]" : " [hidden]");
		CanvasGroup group = go.GetComponent<CanvasGroup>();
		if (group != null)
			line.Append(" alpha=").Append(Format(group.alpha));
		Text text = go.GetComponent<Text>();
		if (text != null)
			line.Append(" \"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
		Image image = go.GetComponent<Image>();
		if (image != null) {
			if (image.sprite != null)
				line.Append(" sprite=").Append(image.sprite.name);
			if (image.fillAmount != 1f)
				line.Append(" fill=").Append(Format(image.fillAmount));
		}
		Button button = go.GetComponent<Button>();
		if (button != null && !button.interactable)
			line.Append(" (not interactable)");
		AnimatedButton animated = go.GetComponent<AnimatedButton>();
		if (animated != null && !animated.interactable)
			line.Append(" (not interactable)");
		output.WriteLine(line.ToString());
		for (int i = 0; i < t.childCount; i++)
			Show(t.GetChild(i), depth + 1, output);
	}

	// ---- finding things ----

	/// <summary>The object at a path, active or not; a name may end in [n] (n-th of same-named siblings).</summary>
	public static GameObject Find(string path)
	{
		GameObject go = null;
		if (path.IndexOf('[') < 0)
			go = GameObject.FindAny(path);
		else
			go = Walk(path);
		if (go == null)
			throw new HostError("no object at " + path);
		return go;
	}

	static GameObject Walk(string path)
	{
		string[] parts = path.Trim('/').Split('/');
		Transform current = null;
		foreach (string part in parts) {
			string name = part;
			int index = 0;
			int open = part.LastIndexOf('[');
			if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index))
				name = part.Substring(0, open);
			else
				index = 0;
			IEnumerable<Transform> candidates = current == null
				? Engine.Roots.Select(r => r.transform)
				: Enumerable.Range(0, current.childCount).Select(current.GetChild);
			current = candidates.Where(c => c.name == name).Skip(index).FirstOrDefault();
			if (current == null)
				return null;
		}
		return current == null ? null : current.gameObject;
	}

	static Collider FindCollider(string path)
	{
		Collider c = Find(path).GetComponent<Collider>();
		if (c == null)
			throw new HostError(path + " has no Collider");
		return c;
	}

	/// <summary>A type by its name: the game's first, then the stand-ins', then any loaded.</summary>
	static Type FindType(string name)
	{
		IEnumerable<Assembly> assemblies = new[] { typeof(Main).Assembly, typeof(GameObject).Assembly }
			.Concat(AppDomain.CurrentDomain.GetAssemblies()).Distinct();
		foreach (StringComparison comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase }) {
			foreach (Assembly assembly in assemblies) {
				Type[] types;
				try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				Type found = types.FirstOrDefault(x => typeof(Component).IsAssignableFrom(x) && (string.Equals(x.Name, name, comparison) || string.Equals(x.FullName, name, comparison)));
				if (found != null)
					return found;
			}
		}
		throw new HostError("no component type " + name);
	}

	static Component FindComponent(GameObject go, Type type)
	{
		foreach (Component c in go.GetComponents<Component>())
			if (type.IsInstanceOfType(c))
				return c;
		return null;
	}

	/// <summary>
	/// A public handler of the type or its bases (instance or static) with at most one parameter, as a
	/// button or event trigger reaches it, taking that many arguments (an optional one may be left out).
	/// </summary>
	static MethodInfo FindMethod(Type type, string name, int count)
	{
		List<MethodInfo> all = new List<MethodInfo>();
		for (Type k = type; k != null && k != typeof(object); k = k.BaseType)
			all.AddRange(k.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
				.Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
		MethodInfo found = all.FirstOrDefault(m => m.GetParameters().Length == count)
			?? all.FirstOrDefault(m => count == 0 && m.GetParameters()[0].IsOptional);
		if (found == null)
			throw new HostError("no public handler " + type.Name + "." + name + " with " + count + " argument(s) (a button or event trigger reaches public methods of at most one argument)");
		return found;
	}

	// ---- values ----

	static object Convert(string text, Type type)
	{
		try {
			if (type == typeof(string)) return text;
			if (type == typeof(int)) return int.Parse(text, Inv);
			if (type == typeof(float)) return float.Parse(text, Inv);
			if (type == typeof(double)) return double.Parse(text, Inv);
			if (type == typeof(long)) return long.Parse(text, Inv);
			if (type == typeof(bool)) return text == "1" ? true : text == "0" ? false : bool.Parse(text);
			if (type.IsEnum) return Enum.Parse(type, text, true);
		} catch (Exception) {
			throw new HostError("'" + text + "' is not a " + type.Name);
		}
		throw new HostError("cannot pass a " + type.Name + " from the input");
	}

	static float ParseFloat(string text)
	{
		float value;
		if (!float.TryParse(text, NumberStyles.Float, Inv, out value))
			throw new HostError("'" + text + "' is not a number");
		return value;
	}

	static string Format(object value)
	{
		if (value is float f) return f.ToString("0.###", Inv);
		if (value is double d) return d.ToString("0.###", Inv);
		if (value is IFormattable formattable) return formattable.ToString(null, Inv);
		return value.ToString();
	}

	static void Need(List<string> args, int count, string usage)
	{
		if (args.Count < count)
			throw new HostError("usage: " + usage);
	}

	/// <summary>Words split on spaces; "double quotes" keep spaces inside one word.</summary>
	static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = new StringBuilder();
		bool quoted = false, any = false;
		foreach (char ch in line) {
			if (ch == '"') {
				quoted = !quoted;
				any = true;
			} else if (char.IsWhiteSpace(ch) && !quoted) {
				if (any) words.Add(word.ToString());
				word.Clear();
				any = false;
			} else {
				word.Append(ch);
				any = true;
			}
		}
		if (any) words.Add(word.ToString());
		return words;
	}

	/// <summary>The first frame of the stack that is the game's or the stand-in's, as " (at Type.Method)".</summary>
	static string Where(Exception e)
	{
		System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(e, false);
		foreach (System.Diagnostics.StackFrame frame in trace.GetFrames() ?? new System.Diagnostics.StackFrame[0]) {
			MethodBase m = frame.GetMethod();
			if (m != null && m.DeclaringType != null && m.DeclaringType != typeof(Host))
				return " (at " + m.DeclaringType.Name + "." + m.Name + ")";
		}
		return "";
	}
}
