// The host's commands: it reads what the screen shows, taps, clicks, presses, types and lets time pass.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public class Host
{
	readonly bool designer;
	readonly List<string> events = new List<string>();
	public bool Finished { get { return Engine.QuitRequested; } }

	/// <param name="designer">Turns on the round designer GUI (the config component's `enabled`).</param>
	/// <param name="log">Where the game's Debug lines go; nowhere when null.</param>
	public Host(bool designer = false, Action<string> log = null)
	{
		this.designer = designer;
		Debug.Output = log;
	}

	/// <summary>Registers the scenes and opens the first one.</summary>
	public void Boot()
	{
		Engine.Reset();
		Engine.Report = events.Add;
		Engine.SceneLoaded += name => events.Add("[scene] " + name);
		Scenes.Register(designer);
		Engine.LoadScene(Scenes.First);
		Engine.Run(0.1f);
	}

	/// <summary>Runs one command line and returns what it prints.</summary>
	public string Execute(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return string.Empty;
		string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
		string result;
		switch (parts[0])
		{
			case "show": result = Show(); break;
			case "click": result = Click(arg); break;
			case "press": GUI.Press(arg); result = Frames(); break;
			case "type": result = Type(arg); break;
			case "key": result = Key(arg); break;
			case "tap": Input.PressKey(KeyCode.Mouse0); EasyTouch.Touch(new Vector2(Screen.width / 2f, Screen.height / 2f)); result = Frames(); break;
			case "aim": result = Aim(arg); break;
			case "fire": result = EasyButton.Press("Fire") ? Frames() : "the fire button is not there or is off"; break;
			case "reload": result = Click("Reload"); break;
			case "wait": result = Wait(arg); break;
			case "load": result = Engine.HasScene(arg) ? Load(arg) : "no scene named '" + arg + "'"; break;
			case "quit": Engine.QuitRequested = true; result = string.Empty; break;
			default: result = "unknown command '" + parts[0] + "' (show, click, press, type, key, tap, aim, fire, reload, wait, load, quit)"; break;
		}
		return Flush(result);
	}

	string Flush(string result)
	{
		string output = string.Join("\n", events.Concat(result.Length > 0 ? new[] { result } : new string[0]));
		events.Clear();
		return output;
	}

	string Frames() { Engine.Run(0.1f); return string.Empty; }

	string Load(string scene) { Application.LoadLevel(scene); return Frames(); }

	string Wait(string arg)
	{
		if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0) return "wait takes a number of seconds";
		Engine.Run(seconds);
		return string.Empty;
	}

	string Type(string arg)
	{
		string[] p = arg.Split(new[] { ' ' }, 2);
		if (!int.TryParse(p[0], out int index) || index < 1) return "type takes a field number from 1 and a text";
		GUI.Type(index, p.Length > 1 ? p[1] : string.Empty);
		return Frames();
	}

	string Key(string arg)
	{
		if (!Enum.TryParse(arg, true, out KeyCode key)) return "unknown key '" + arg + "'";
		Input.PressKey(key);
		return Frames();
	}

	static IEnumerable<GameObject> Active()
	{
		return ((Transform[])UnityEngine.Object.FindObjectsOfType(typeof(Transform))).Select(t => t.gameObject);
	}

	string Click(string name)
	{
		GameObject target = Active().Where(g => g.name == name).OrderByDescending(g => g.GetComponent<UIButtonMessage>() != null).FirstOrDefault();
		if (target == null) return "nothing named '" + name + "' on screen";
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return Frames();
	}

	string Aim(string name)
	{
		Camera camera = Camera.main;
		if (camera == null) return "there is no camera to aim with";
		// Of the objects with that name, one that a shot can hit comes first, then the nearest.
		GameObject target = Active().Where(g => g.name == name || g.name == name + "(Clone)")
			.OrderByDescending(g => g.GetComponent<Collider>() != null && g.GetComponent<Collider>().enabled)
			.ThenBy(g => (g.transform.position - camera.transform.position).sqrMagnitude).FirstOrDefault();
		if (target == null) return "nothing named '" + name + "' on screen";
		Collider box = target.GetComponent<Collider>();
		camera.transform.LookAt(box != null ? box.bounds.center : target.transform.position);
		// The FPS camera sets its rotation from its own look angles each frame: they turn too.
		vp_FPSCamera look = camera.GetComponent<vp_FPSCamera>();
		if (look != null) look.SetAngle(camera.transform.eulerAngles.y, camera.transform.eulerAngles.x);
		return Frames();
	}

	/// <summary>Each active label's object name and text, each active sprite's name, what OnGUI drew.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("scene ").Append(Application.loadedLevelName).Append('\n');
		foreach (UIWidget w in (UIWidget[])UnityEngine.Object.FindObjectsOfType(typeof(UIWidget)))
		{
			if (!w.enabled) continue;
			if (w is UILabel label && label.text.Length > 0) sb.Append("label ").Append(w.name).Append(": ").Append(label.text.Replace("\n", " / ")).Append('\n');
			else if (w is UISprite sprite && sprite.spriteName.Length > 0) sb.Append("sprite ").Append(w.name).Append(": ").Append(sprite.spriteName).Append('\n');
		}
		foreach (string drawn in GUI.LastFrame) sb.Append("gui ").Append(drawn).Append('\n');
		return sb.ToString().TrimEnd('\n');
	}
}
