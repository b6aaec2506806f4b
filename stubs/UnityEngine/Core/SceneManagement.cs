// Stands in for UnityEngine.SceneManagement: a scene is what the host registered for its build index
// (StandInPlayer.RegisterScene); loading runs that builder, and its new objects belong to the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal int m_Index;
		public bool isLoaded => SceneManager.s_Loaded.Contains(m_Index);

		public GameObject[] GetRootGameObjects()
		{
			int i = m_Index;
			return StandInPlayer.s_Objects.FindAll(g => !g.m_Destroyed && !g.m_Asset && g.m_Transform.m_Parent is null && g.m_Scene == i).ToArray();
		}
	}

	public class SceneManager
	{
		internal static readonly HashSet<int> s_Loaded = new HashSet<int> { 0 };
		internal static int s_Active;
		internal static int? s_Loading;

		public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene { m_Index = buildIndex };

		/// <summary>
		/// The scene's builder runs at once, inside this call; Unity finishes a LoadScene only in
		/// the next frame.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			if (!StandInPlayer.s_Scenes.TryGetValue(sceneBuildIndex, out var build))
			{
				Debug.LogError("Scene with build index: " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (mode == LoadSceneMode.Single)
			{
				foreach (var i in new List<int>(s_Loaded)) Unload(i);
				s_Active = sceneBuildIndex;
			}
			s_Loaded.Add(sceneBuildIndex);
			var before = s_Loading;
			s_Loading = sceneBuildIndex;
			try { build(); }
			finally { s_Loading = before; }
		}

		public static void MergeScenes(Scene sourceScene, Scene destinationScene)
		{
			if (!sourceScene.isLoaded || !destinationScene.isLoaded) throw new ArgumentException("MergeScenes: both scenes must be loaded.");
			foreach (var g in sourceScene.GetRootGameObjects()) g.m_Scene = destinationScene.m_Index;
			s_Loaded.Remove(sourceScene.m_Index);
			if (s_Active == sourceScene.m_Index) s_Active = destinationScene.m_Index;
		}

		internal static bool Unload(int buildIndex)
		{
			if (!s_Loaded.Remove(buildIndex)) return false;
			foreach (var g in new Scene { m_Index = buildIndex }.GetRootGameObjects()) StandInPlayer.DestroyNow(g);
			return true;
		}
	}
}
