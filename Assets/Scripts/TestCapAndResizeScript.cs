/*
 * Captures what the camera on this object sees into textures. Cap renders once at imageWidth and
 * once at imageWidth·ScaleFactor, copies the second capture, and shows the three results on the
 * PlaneObj renderers. StartCap launches Cap as a coroutine. TextureA and PlaneObj need at least
 * three entries each.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
[Serializable]
public class TestCapAndResizeScript: MonoBehaviour{
public Texture2D[] TextureA;
public float ScaleFactor;
public int imageWidth;
public Renderer[] PlaneObj;
public void Start(){
}
public void Update(){ 
}
  public void StartCap(){
  StartCoroutine(Cap());
 }
 public IEnumerator Cap(){
 
  var theCam = (Camera)GetComponent<Camera>();
  TextureA[0] = new Texture2D(imageWidth, imageWidth, TextureFormat.RGB24, false, true);
  
 
 
 //test1
 var RenderAreaA= new Rect (0, 0, imageWidth, imageWidth);
 var CamRenderTexture = RenderTexture.GetTemporary((int)imageWidth,(int)imageWidth,16,RenderTextureFormat.ARGB32,RenderTextureReadWrite.Linear, 1);
    theCam.targetTexture = CamRenderTexture;
 // Waiting for the end of the frame lets the camera render into the target before its pixels are
 // read.
 yield return new WaitForEndOfFrame();
                                    
  // ReadPixels copies from the active render texture, so that texture is set first; Apply then
  // uploads the pixels.
  RenderTexture.active = CamRenderTexture;
  TextureA[0].ReadPixels(RenderAreaA, 0, 0); 
  TextureA[0].Apply();  
    RenderTexture.ReleaseTemporary(CamRenderTexture);
    yield return new WaitForEndOfFrame();
  
  // Sizes are truncated to whole pixels: 512·0.3 gives 153.
  TextureA[1] = new Texture2D((int)(imageWidth*ScaleFactor), (int)(imageWidth*ScaleFactor), TextureFormat.RGB24, false, true);

  var RenderAreaB= new Rect (0, 0, imageWidth*ScaleFactor, imageWidth*ScaleFactor);
  CamRenderTexture = RenderTexture.GetTemporary((int)(imageWidth*ScaleFactor),(int)(imageWidth*ScaleFactor),16,RenderTextureFormat.ARGB32,RenderTextureReadWrite.Linear, 1);
  theCam.targetTexture = CamRenderTexture;
 yield return new WaitForEndOfFrame();
  RenderTexture.active = CamRenderTexture;
  TextureA[1].ReadPixels(RenderAreaB, 0, 0); 
  TextureA[1].Apply();  
  theCam.targetTexture = null;
  RenderTexture.active = null;
  RenderTexture.ReleaseTemporary(CamRenderTexture);

//test2
  TextureA[2] = (Texture2D)Instantiate(TextureA[1]); 
  TextureA[2].Apply();	  
 
 for(int ii=0;ii<3;ii++){
 PlaneObj[ii].material.mainTexture=TextureA[ii];
 }
 
 } 
}
