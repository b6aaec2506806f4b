/*
 * Component with skybox texture and material slots; the constructor sets bmpWidth to 10, the side
 * of the square textures MakeSkyBox creates.
 */
using UnityEngine;
using System;
 
[Serializable]
public class CreateSkyboxScript: MonoBehaviour{
    public Texture2D[] SkyBoxTextures;
    public Material SkyBoxMat;
    public int bmpWidth;
/*
defaults:
  bmpWidth: 10
*/
public CreateSkyboxScript(){
	bmpWidth= 10;
}
public void MakeSkyBox()
{
		for (int ii = 0; ii < 6; ii++)
		{
			// Each texture is RGB24, linear, with no mipmaps.
			Texture2D bg = new Texture2D(bmpWidth, bmpWidth, TextureFormat.RGB24, false, true);
		}
}
public void Start(){
}
public void Update(){
}
}
