using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RenderTests
{
	// The scene's inspector wiring: every unset public field of an engine type gets an object of its
	// own (a renderer with a material on each), every unset array gets n of them.
	static T Wire<T>(T c, int n = 16) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			object v = f.GetValue(c);
			if (v is UnityEngine.Object o ? o != null : v != null) continue;
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			if (!f.FieldType.IsArray) { f.SetValue(c, Make(t, f.Name)); continue; }
			Array a = Array.CreateInstance(t, n);
			for (int i = 0; i < n; i++) a.SetValue(Make(t, f.Name + i), i);
			f.SetValue(c, a);
		}
		return c;
	}

	static object Make(Type t, string name)
	{
		if (t == typeof(Material)) return new Material(Shader.Find(name));
		if (t == typeof(Texture2D)) return new Texture2D(4, 4);
		if (t == typeof(RenderTexture)) return new RenderTexture(32, 32, 16);
		if (t == typeof(string)) return "_MainTex";
		if (t.IsValueType) return Activator.CreateInstance(t);
		if (!typeof(Component).IsAssignableFrom(t) || t.Assembly != typeof(Camera).Assembly) return null;
		GameObject g = new GameObject(name);
		Renderer r = (Renderer)g.AddComponent(typeof(Renderer).IsAssignableFrom(t) && t != typeof(Renderer) ? t : typeof(MeshRenderer));
		r.sharedMaterial = new Material(Shader.Find(name));
		if (t == typeof(RectTransform)) g.AddComponent<UnityEngine.UI.Image>();
		return t == typeof(Transform) ? g.transform : g.GetComponent(t) ?? g.AddComponent(t);
	}

	[Fact]
	public void RenderChainWritesRenderingJpgAndTellsTheNativeApp()
	{
		StandInPlayer.Reset();
		string jpg = Application.persistentDataPath + "/rendering.jpg";
		File.Delete(jpg);

		GameObject gc = new GameObject("GlobalControl");
		hh head = gc.AddComponent<hh>();
		head.Jmap = new Texture2D(96, 64);
		CaculateFaceScript face = new GameObject("CacuFace").AddComponent<CaculateFaceScript>();
		face.SolvedLights = new Light[6];
		for (int i = 0; i < 6; i++) face.SolvedLights[i] = new GameObject("Light" + i).AddComponent<Light>();
		face.FaceMesh = new GameObject("Face", typeof(MeshFilter));

		RenderImageScript rs = gc.AddComponent<RenderImageScript>();
		rs.CacuFace = face.transform;
		rs.RenderArea = new Rect(16, 8, 60, 40);
		rs.BightLight = face.SolvedLights[0];
		// PlaneHair's copies (the 2D capture plane and camera) need a parent and a grandparent.
		rs.PlaneHair = (Transform)Make(typeof(Transform), "PlaneHair");
		rs.PlaneHair.SetParent((Transform)Make(typeof(Transform), "Planes"));
		rs.PlaneHair.parent.SetParent((Transform)Make(typeof(Transform), "HairImageBase"));
		Wire(rs).theCam.gameObject.AddComponent<HBAO>();
		rs.theCam.gameObject.AddComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();

		// An accessory whose mesh keeps its own material once the render's occlusion passes are done.
		Transform acc = (Transform)Make(typeof(Transform), "hat");
		Material hatMat = acc.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Shader Forge/NewPBRTrans"));
		acc.gameObject.AddComponent<ObjectSlotScript>();
		ClickAndSelectScript click = acc.gameObject.AddComponent<ClickAndSelectScript>();
		click.NeedRestore = new[] { acc };
		click.Mats = new[] { hatMat };
		gc.AddComponent<SuitSlotScript>().AccessoriesUnique = new[] { acc };
		Wire(gc.GetComponent<SuitSlotScript>(), 0).HasLight = true;
		FlowSetScript flow = Wire(gc.AddComponent<FlowSetScript>());
		flow.startUpScript = null;
		flow.BrushControl = Wire(new GameObject("BrushControl").AddComponent<hairColorPaintScript>()).transform;
		Wire(gc.AddComponent<WaitingLogoScript>());
		Wire(gc.AddComponent<SquashMeshScript>(), 0);
		gc.AddComponent<FacePaintingScript>();
		Wire(gc.AddComponent<AdjustLightScript>()).SelectedLight = true;
		Wire(gc.AddComponent<UISwitchScript>());
		gc.AddComponent<HairModifyScript>().hairModifyPanel = Wire(new GameObject("Panel").AddComponent<RectTransform>().gameObject.AddComponent<UISwitchScript>()).GetComponent<RectTransform>();
		Wire(gc.AddComponent<CameraControllScript>());
		StampControllScript stamp = new GameObject("StampControl").AddComponent<StampControllScript>();
		stamp.GlobalControl = gc.transform;
		stamp.JsonEdge = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			stamp.JsonEdge[i] = new GameObject("Edge" + i, typeof(LineRenderer)).transform;
			stamp.JsonEdge[i].SetParent(stamp.transform);
			stamp.JsonEdge[i].gameObject.AddComponent<DrawLineScript>().Target = new[] { stamp.JsonEdge[i] };
		}
		foreach (string f in new[] { "StampObj", "StampRObj", "JsonMask" })
			typeof(StampControllScript).GetField(f).SetValue(stamp, ((Transform)Make(typeof(Transform), f)).gameObject.AddComponent<flashColorScript>().transform);
		stamp.StampUiPanel = Wire(new GameObject("StampUi").AddComponent<RectTransform>().gameObject.AddComponent<UISwitchScript>()).GetComponent<RectTransform>();
		LiquifyPlaneScript liquify = new GameObject("Liquify").AddComponent<LiquifyPlaneScript>();
		liquify.PlaneObj = new GameObject("LiquifyPlane", typeof(MeshFilter)).transform;
		liquify.PlaneObj.GetComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.up }, triangles = new[] { 0, 1, 2 } };
		liquify.PlaneObjs = new Transform[0];
		liquify.Inited = true;
		stamp.LiqufyControll = Wire(liquify).transform;
		Wire(stamp);
		rs.StampControl = stamp.transform;

		var output = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(output);
		bool done = false;
		IEnumerator Chain()
		{
			yield return rs.StartCoroutine(rs.RenderImage_y());
			yield return rs.StartCoroutine(rs.SaveImageOnly());
			done = true;
		}
		try
		{
			rs.StartCoroutine(Chain());
			for (int i = 0; i < 20000 && !done; i++) StandInPlayer.Frame();
		}
		finally { Console.SetOut(stdout); }

		Assert.Empty(StandInPlayer.Exceptions);
		Assert.True(done);
		Texture2D saved = new Texture2D(2, 2);
		Assert.True(saved.LoadImage(File.ReadAllBytes(jpg)));
		Assert.Equal((head.Jmap.width, head.Jmap.height), (saved.width, saved.height));
		// The occlusion bake and the mask capture are at the RenderArea's size (the bake supersampled 1.5x).
		Assert.Equal((90, 60), (rs.OccImage.width, rs.OccImage.height));
		Assert.Equal((60, 40), (rs.MaskImage.width, rs.MaskImage.height));
		Assert.Contains("SDK.ActivateSaveImage()", output.ToString());
		Assert.Same(hatMat, acc.GetComponent<Renderer>().sharedMaterial);
	}
}
