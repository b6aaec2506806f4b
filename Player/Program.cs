// The start: stands in for the Unity player (scene 0 and the head scene, build index 1, with the objects
// and fields that the start and the opening messages read) and for the native app, which sends each line
// of standard input `Object Method [argument]` as UnitySendMessage.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		BuildScenes();
		Settle();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] p = line.Trim().Split(' ', 3);
			if (p.Length < 2) continue;
			StandInPlayer.SendMessage(p[0], p[1], p.Length > 2 ? p[2] : null);
			Settle();
		}
	}

	// Runs frames until no coroutine is left (or a long time has passed).
	public static void Settle()
	{
		StandInPlayer.Frame();
		for (int i = 0; i < 9000 && StandInPlayer.Busy; i++) StandInPlayer.Frame();
	}

	// A scene object: its serialized fields come out of the scene file set, as the player gives them
	// (arrays empty, strings empty), before the caller fills in what the paths read.
	static T Add<T>(GameObject g) where T : Component
	{
		T c = g.GetComponent<T>() ?? g.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (f.GetValue(c) == null && !f.IsNotSerialized)
			{
				if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType == typeof(string)) f.SetValue(c, "");
			}
		return c;
	}

	static GameObject Obj(string name, Transform parent)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		return g;
	}

	static RectTransform Ui(string name, Transform parent)
	{
		GameObject g = Obj(name, parent);
		return g.AddComponent<RectTransform>();
	}

	static T Ui<T>(string name, Transform parent) where T : Component => Add<T>(Ui(name, parent).gameObject);

	// Scene 0 (SceneManagerScript) now, and the head scene for build index 1.
	public static void BuildScenes()
	{
		GameObject sm = Obj("SceneManager", null);
		sm.SetActive(false);
		SceneManagerScript s = Add<SceneManagerScript>(sm);
		s.ShowPc = Ui("ShowPc", sm.transform);
		s.CoverPanel = Ui("CoverPanel", sm.transform);
		s.LoadTimeText = Ui<Text>("LoadTimeText", sm.transform);
		s.ScriptStObj = Obj("Script", sm.transform).transform;
		s.ScriptStObj.gameObject.SetActive(false);
		sm.SetActive(true);
		StandInPlayer.RegisterScene(1, BuildHead);
	}

	// The head scene: the root "Script" (ScriptJs, the target of the native app's messages), GlobalControl
	// with its managers, CacuFace with CaculateFaceScript.
	static void BuildHead()
	{
		GameObject root = Obj("Script", null);
		root.SetActive(false);
		ScriptJs js = Add<ScriptJs>(root);
		Transform gc = Obj("GlobalControl", root.transform).transform;
		js.GlobalControl = gc;
		root.SetActive(true);
	}
}
