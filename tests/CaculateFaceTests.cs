using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

public class CaculateFaceTests
{
	// The photos face_<page>_me.png (60x80; red 0 on the photo's left half, 0.9 on its right) with the
	// detector's files: the landmarks of Player's face seen from known cameras (fov 30, turned by the
	// pose's yaw, at a distance from the face), the face nodes' own landmarks and the others on an oval.
	internal static void KnownFace(params (float yaw, float dist)[] pages)
	{
		Transform face = GameObject.Find("CacuFace").transform;
		string[] names = Program.LandmarkNames();
		float t = 2 * Mathf.Tan(15 * Mathf.Deg2Rad);
		for (int p = 0; p < pages.Length; p++)
		{
			Quaternion rot = Quaternion.Euler(0, 180 - pages[p].yaw, 0);
			Vector3 pos = rot * Vector3.back * pages[p].dist;
			JsonData marks = new JsonData();
			for (int i = 0; i < names.Length; i++)
			{
				Transform node = face.Find(names[i]);
				float a = i * 2 * Mathf.PI / names.Length;
				Vector3 c = Quaternion.Inverse(rot) * ((node != null ? node.position : new Vector3(0.06f * Mathf.Cos(a), 0.08f * Mathf.Sin(a), 0.02f)) - pos);
				marks[names[i]] = new JsonData();
				marks[names[i]]["x"] = (c.x / c.z / t / 0.75f + 0.5f) * 100;
				marks[names[i]]["y"] = (0.5f - c.y / c.z / t) * 100;
			}
			string photo = "face_" + p + "_me.png";
			Texture2D tex = new Texture2D(60, 80);
			for (int x = 0; x < 60; x++)
				for (int y = 0; y < 80; y++) tex.SetPixel(x, y, new Color(x < 30 ? 0 : 0.9f, 0.6f, 0.4f));
			File.WriteAllBytes(StartTests.Pdp(photo), tex.EncodeToPNG());
			File.WriteAllText(StartTests.Pdp("landmark_" + photo + ".json"), "{\"result\":[{\"landmark\":" + marks.ToJson() + "}]}");
			File.WriteAllText(StartTests.Pdp(photo + ".json"), StartTests.Pose.Replace("\"yaw_angle\":{\"value\":10}", "\"yaw_angle\":{\"value\":" + pages[p].yaw + "}"));
		}
	}

	// The head made from two known photos, as the user starts it.
	internal static CaculateFaceScript CreateHead()
	{
		StartTests.Open();
		KnownFace((0, 0.6f), (20, 0.7f));
		StartTests.Send("Script", "CreateHead", "me.png");
		return GameObject.Find("CacuFace").GetComponent<CaculateFaceScript>();
	}

	internal static Vector2 OnScreen(string landmark)
	{
		CaculateFaceScript cf = GameObject.Find("CacuFace").GetComponent<CaculateFaceScript>();
		return cf.Cam2D.WorldToScreenPoint(GameObject.Find("marks/" + landmark).transform.position);
	}

	[Fact]
	public void ATouchDragMovesALandmarkAndItsLineAndUndoPutsThemBack()
	{
		CreateHead();
		Transform key = GameObject.Find("marks/contour_left4").transform, mid = GameObject.Find("marks/contour_left3").transform;
		Transform far = GameObject.Find("marks/contour_left9").transform;
		Vector3 key0 = key.localPosition, mid0 = mid.localPosition, far0 = far.localPosition;
		Vector2 at = OnScreen("contour_left4");
		StartTests.Send("Input mouse " + at.x + " " + at.y + " down");
		StartTests.Send("Input mouse " + (at.x + 4) + " " + (at.y - 4));
		StartTests.Send("Input mouse " + (at.x + 40) + " " + (at.y - 100));
		StartTests.Send("Input mouse " + (at.x + 40) + " " + (at.y - 100) + " up");
		Assert.Empty(StandInPlayer.Exceptions);
		// The point moves as the pointer did since the drag began (its first move).
		Assert.True((OnScreen("contour_left4") - (at + new Vector2(36, -96))).magnitude < 1);
		// The line's in-between point follows by its weight; a point past the next key stays.
		Assert.NotEqual(mid0, mid.localPosition);
		Assert.True((mid.localPosition - mid0).magnitude < (key.localPosition - key0).magnitude);
		Assert.Equal(far0, far.localPosition);

		StartTests.Send("CacuFace", "Undo", null);
		Assert.Equal(key0, key.localPosition);
		Assert.Equal(mid0, mid.localPosition);
	}
}
