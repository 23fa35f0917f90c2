// Helpers that let the scene builders read as data: objects, labels, sprites, buttons and prefabs,
// made as a designer would place them in the editor.
using System;
using UnityEngine;

public static class Build
{
	/// <summary>A new object, under parent when one is given.</summary>
	public static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>Adds a component and sets its inspector values.</summary>
	public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	public static UILabel Label(GameObject parent, string name, string text = "")
	{
		return Obj(name, parent).Add<UILabel>(l => l.text = text);
	}

	/// <summary>A label whose text is the localization key: RefreshableText shows it in the current language.</summary>
	public static UILabel Text(GameObject parent, string name, string key)
	{
		UILabel label = Label(parent, name, key);
		label.gameObject.Add<RefreshableText>(r => { r.label = label; r.textId = key; });
		return label;
	}

	public static UISprite Sprite(GameObject parent, string name, string spriteName = "")
	{
		return Obj(name, parent).Add<UISprite>(s => s.spriteName = spriteName);
	}

	/// <summary>A tappable object that sends function to target, with its sprite and label when given.</summary>
	public static GameObject Button(GameObject parent, string name, GameObject target, string function, string sprite = null, string label = null)
	{
		GameObject b = Obj(name, parent);
		b.Add<BoxCollider>();
		b.Add<UIButtonMessage>(m => { m.target = target; m.functionName = function; });
		if (sprite != null) Sprite(b, name + "-Sprite", sprite);
		if (label != null) Label(b, name + "-Label", label);
		return b;
	}

	/// <summary>A button that hands an int and a string to its handler through ButtonMessageParameters.</summary>
	public static GameObject Button(GameObject parent, string name, GameObject target, string function, int intParam, string stringParam = null, string sprite = null, string label = null)
	{
		GameObject b = Button(parent, name, target, function, sprite, label);
		b.Add<ButtonMessageParameters>(p => { p.intParam = intParam; p.stringParam = stringParam; });
		return b;
	}

	/// <summary>A template object outside the scene, for Instantiate.</summary>
	public static GameObject Prefab(string name, Action<GameObject> build)
	{
		return Engine.Prefab(() => { GameObject go = Obj(name); build(go); return go; });
	}

	public static Texture2D Texture(string name) { return new Texture2D(64, 64) { name = name }; }
	public static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }
}
