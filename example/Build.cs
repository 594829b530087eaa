// The host's part: small helpers that make the objects of a scene (placeholders for Unity's scene files).
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
	/// <summary>A child object (or a root when parent is null) with the given components.</summary>
	public static GameObject Obj(string name, Transform parent, params Type[] types)
	{
		GameObject go = new GameObject(name, types);
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>A child object holding one component of type T, which is returned.</summary>
	public static T Add<T>(string name, Transform parent) where T : Component
	{
		return Obj(name, parent, typeof(T)).GetComponent<T>();
	}

	/// <summary>A child object whose transform is a RectTransform.</summary>
	public static RectTransform Ui(string name, Transform parent, params Type[] types)
	{
		Type[] all = new Type[types.Length + 1];
		all[0] = typeof(RectTransform);
		types.CopyTo(all, 1);
		return (RectTransform)Obj(name, parent, all).transform;
	}

	public static Text Text(string name, Transform parent, string text = "")
	{
		Text t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Image(string name, Transform parent, Sprite sprite = null)
	{
		Image i = Ui(name, parent, typeof(Image)).GetComponent<Image>();
		i.sprite = sprite;
		return i;
	}

	public static Button Button(string name, Transform parent, Action onClick = null)
	{
		Button b = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
		if (onClick != null)
			b.onClick.AddListener(() => onClick());
		return b;
	}

	/// <summary>A panel under the canvas: RectTransform, CanvasGroup and the panel's script T.</summary>
	public static T Panel<T>(string name, Transform canvas) where T : Component
	{
		return Ui(name, canvas, typeof(CanvasGroup), typeof(T)).GetComponent<T>();
	}

	public static Text[] Texts(string prefix, Transform parent, int count)
	{
		Text[] all = new Text[count];
		for (int i = 0; i < count; i++)
			all[i] = Text(prefix + i, parent);
		return all;
	}

	/// <summary>Blank placeholder art: a sprite that only has a name.</summary>
	public static Sprite Sprite(string name)
	{
		Sprite s = new Sprite();
		s.name = name;
		return s;
	}

	public static Sprite[] Sprites(params string[] names)
	{
		return Array.ConvertAll(names, Sprite);
	}

	public static Sprite[] Sprites(string prefix, int count)
	{
		Sprite[] all = new Sprite[count];
		for (int i = 0; i < count; i++)
			all[i] = Sprite(prefix + i);
		return all;
	}
}
