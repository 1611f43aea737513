// The typed commands that stand for touch input, NGUI's camera, the physics engine and the FSM graphs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Commands
{
	public static void RunAll(TextReader input)
	{
		string line;
		while (!Engine.quit && (line = input.ReadLine()) != null)
		{
			// A mistyped command is reported and the run goes on.
			try
			{
				if (!Run(line))
					break;
			}
			catch (Exception e)
			{
				Debug.LogError((e.InnerException ?? e).Message);
			}
		}
	}

	// Runs one command; false once the run should end.
	public static bool Run(string line)
	{
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return true;
		Console.WriteLine("> " + line.Trim());
		switch (words[0])
		{
			case "quit":
				return false;
			case "wait":
				Engine.Run(ParseFloat(words[1]));
				break;
			case "show":
				Console.Write(Show());
				break;
			case "click":
				// No object of that name: the immediate-mode GUI button with that text is pressed.
				if (!words[1].Contains('#') && Engine.FindObject(words[1]) == null)
					GUI.pressed = words[1];
				else
					Click(Find(words[1]));
				Engine.Step();
				if (GUI.pressed != null)
				{
					Debug.LogError("No object or GUI button named " + GUI.pressed);
					GUI.pressed = null;
				}
				break;
			case "set":
				Set(Find(words[1]), words[2]);
				Engine.Step();
				break;
			case "call":
				Call(words[1], words.Skip(2).ToArray());
				Engine.Step();
				break;
			case "get":
				object value = Get(words[1]);
				// A path is shown by its points' positions.
				if (value is Apex.PathFinding.Path path)
					value = string.Join(" ", path.Select(point => point.position));
				Console.WriteLine(words[1] + " = " + (value ?? "null"));
				break;
			case "send":
				// The physics engine and NGUI's camera only reach what is shown.
				GameObject receiver = Find(words[1]);
				if (!receiver.activeInHierarchy)
					Debug.LogWarning("send: " + receiver.name + " is hidden");
				else
					Send(receiver, words[2], words.Length > 3 ? words[3] : null);
				Engine.Step();
				break;
			case "load":
				Application.LoadLevel(words[1]);
				Engine.Step();
				break;
			case "drag":
				Drag(Find(words[1]), words.Length > 2 ? Find(words[2]) : null);
				Engine.Step();
				break;
			default:
				Debug.LogError("Unknown command: " + words[0]);
				break;
		}
		return !Engine.quit;
	}

	// NAME#N is the N-th live object of that name (clones share their prefab's name).
	public static GameObject Find(string name)
	{
		int hash = name.LastIndexOf('#');
		GameObject go = hash > 0
			? Engine.SceneObjects.Where(o => o.name == name.Substring(0, hash)).ElementAtOrDefault(int.Parse(name.Substring(hash + 1)))
			: Engine.FindObject(name);
		if (go == null)
			throw new ArgumentException("No object named " + name);
		return go;
	}

	// An NGUI click: the OnClick message and the button's handler.
	public static void Click(GameObject go)
	{
		// NGUI's camera only hits what is shown.
		if (!go.activeInHierarchy)
		{
			Debug.LogWarning("click: " + go.name + " is hidden");
			return;
		}
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && button.onClick != null)
			button.onClick();
		Send(go, "OnClick", null);
	}

	// A slider or toggle moved by the finger.
	public static void Set(GameObject go, string value)
	{
		UISlider slider = go.GetComponent<UISlider>();
		if (slider != null)
			slider.value = ParseFloat(value);
		UIToggle toggle = go.GetComponent<UIToggle>();
		if (toggle != null)
			toggle.value = value == "on" || value == "true";
	}

	// What a button or an FSM action calls: OBJECT.Component.Method with its arguments.
	public static object Call(string target, string[] args)
	{
		int last = target.LastIndexOf('.');
		int mid = target.LastIndexOf('.', last - 1);
		Component component = Find(target.Substring(0, mid)).GetComponents<Component>()
			.First(c => c.GetType().Name == target.Substring(mid + 1, last - mid - 1));
		MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.First(m => m.Name == target.Substring(last + 1) && m.GetParameters().Length == args.Length);
		ParameterInfo[] parameters = method.GetParameters();
		object[] values = new object[args.Length];
		for (int i = 0; i < args.Length; i++)
			values[i] = Convert(args[i], parameters[i].ParameterType);
		return method.Invoke(component, values);
	}

	// A value as the inspector shows it: OBJECT.Component.member[.member...], fields and properties, private too.
	public static object Get(string path)
	{
		string[] parts = path.Split('.');
		object value = Find(parts[0]).GetComponents<Component>().First(c => c.GetType().Name == parts[1]);
		for (int i = 2; i < parts.Length && value != null; i++)
		{
			MemberInfo member = null;
			for (Type t = value.GetType(); member == null && t != null; t = t.BaseType)
				member = t.GetMember(parts[i], MemberTypes.Field | MemberTypes.Property, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault();
			if (member == null)
				throw new ArgumentException("No member " + parts[i] + " on " + value.GetType().Name);
			value = member is FieldInfo field ? field.GetValue(value) : ((PropertyInfo)member).GetValue(value);
		}
		return value;
	}

	// A message sent as the engine, NGUI's camera or the physics engine would send it.
	public static void Send(GameObject go, string message, string arg)
	{
		foreach (Component component in go.GetComponents<Component>())
		{
			MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(m => m.Name == message && m.GetParameters().Length <= 1)
				.OrderByDescending(m => m.GetParameters().Length == (arg == null ? 0 : 1))
				.FirstOrDefault();
			if (method == null)
				continue;
			ParameterInfo[] parameters = method.GetParameters();
			object[] values = parameters.Length == 0 ? new object[0] : new object[] { Convert(arg, parameters[0].ParameterType) };
			method.Invoke(component, values);
		}
	}

	// A drag as NGUI's camera reports it: press on the first object, drag, release over the second
	// (or over nothing), then the drop on it.
	public static void Drag(GameObject from, GameObject to)
	{
		Send(from, "OnPress", "true");
		Send(from, "OnDrag", null);
		UICamera.lastHit = new RaycastHit { collider = to != null ? to.GetComponent<Collider>() : null };
		Send(from, "OnPress", "false");
		if (to != null)
			Engine.Send(to, "OnDrop", from);
	}

	static object Convert(string arg, Type type)
	{
		if (type == typeof(string))
			return arg;
		if (type == typeof(int))
			return int.Parse(arg, CultureInfo.InvariantCulture);
		if (type == typeof(float))
			return ParseFloat(arg);
		if (type == typeof(bool))
			return arg == "true" || arg == "on";
		if (type == typeof(Vector2))
			return Vector2.zero;
		if (type == typeof(Vector3))
		{
			float[] xyz = arg.Split(',').Select(ParseFloat).ToArray();
			return new Vector3(xyz[0], xyz[1], xyz[2]);
		}
		if (type == typeof(GameObject))
			return arg == null ? null : Find(arg);
		if (type == typeof(Collision))
			return new Collision(Find(arg).GetComponent<Collider>());
		if (typeof(Component).IsAssignableFrom(type))
			return arg == null ? null : Find(arg).GetComponent(type);
		if (type.IsEnum)
			return Enum.Parse(type, arg);
		return null;
	}

	static float ParseFloat(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// What the screen shows: the loaded scene's visible labels, slider and toggle values, sprites and
	// active buttons.
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("scene " + Application.loadedLevelName);
		foreach (GameObject go in Engine.SceneObjects)
		{
			if (!go.activeInHierarchy)
				continue;
			// A name several objects share is shown with its parent's, as `click` takes it: "9x19mm/buyButton".
			string name = go.name;
			if (go.transform.parent != null && Engine.SceneObjects.Count(o => o.name == go.name) > 1)
				name = go.transform.parent.name + "/" + name;
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text))
				sb.AppendLine("label " + name + ": " + label.text.Replace("\n", " | "));
			UISlider slider = go.GetComponent<UISlider>();
			if (slider != null)
				sb.AppendLine("slider " + name + ": " + slider.value.ToString(CultureInfo.InvariantCulture));
			UIToggle toggle = go.GetComponent<UIToggle>();
			if (toggle != null)
				sb.AppendLine("toggle " + name + ": " + (toggle.value ? "on" : "off"));
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
				sb.AppendLine("sprite " + name + ": " + sprite.spriteName);
			if (go.GetComponent<UIButton>() != null)
				sb.AppendLine("button " + name);
		}
		return sb.ToString();
	}
}
