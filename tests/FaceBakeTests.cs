using UnityEngine;
using Xunit;

public class FaceBakeTests
{
	[Fact]
	public void TheModelStepBakesTheFaceMapFromThePhotos()
	{
		CaculateFaceScript cf = CaculateFaceTests.CreateHead();
		Vector3[] seen = System.Array.ConvertAll(cf.AllNodes(), n => n.position);
		StartTests.Send("GlobalControl", "CreateModel", null);
		Assert.Empty(StandInPlayer.Exceptions);
		BakeFaceTextureScript bake = cf.GlobalControl.GetComponent<BakeFaceTextureScript>();
		// The face's left (uv x 0.25) is seen on the photo's left half (red 0), its right on the red half.
		Color left = bake.FaceMap[0].GetPixel(16, 32), right = bake.FaceMap[0].GetPixel(48, 32);
		Assert.True(left.a > 0.5f && right.a > 0.5f);
		Assert.Equal(0, left.r);
		Assert.True(right.r > 0.5f);
		Assert.Equal(bake.FaceMap[1].GetPixel(10, 32), bake.FaceMap[2].GetPixel(53, 32));
		Assert.Same(bake.FinalFaceMap, bake.FaceMat.mainTexture);
		Assert.Equal(7, common.CurrentStep);
		// Fitted on each page with that page's camera, the face nodes stay where both photos saw them.
		for (int i = 0; i < seen.Length; i++) Assert.True((cf.AllNodes()[i].position - seen[i]).magnitude < 2e-3f);
		Assert.True((cf.SolvedCamera.GetComponent<TransformInTime>().TmFrame[1].position - new Vector3(-0.2388f, 0, 0.6578f)).magnitude < 2e-3f);
	}
}
