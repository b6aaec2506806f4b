/*
 * Test helpers meant to be called from UI events: they reassign shaders, share skinned-mesh bones,
 * set material properties, hide the object and print parsed numbers.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class testScript: MonoBehaviour{
public Transform[] TestTm;
public Material[] TestMat;
public Transform GlobalControll;
public RectTransform MoveIcon;
public void Start(){
}
 public void TestButton(){
 }
 public void TestRefShader(){
 for(int ii=0;ii<TestTm.Length;ii++){
    var smr = TestTm[ii].GetComponent<Renderer>();
        var tmat = smr.material;
        var sname = smr.material.shader.name;
       // Looking up the shader by its own name and reassigning it reapplies that shader to the
       // renderer's material instance.
       var nshader = Shader.Find (sname );
        smr.material.shader=nshader;

    }
    }
public void Tskin(){
   // Both objects need a SkinnedMeshRenderer; the first one takes the second one's bone array.
   TestTm[0].GetComponent<SkinnedMeshRenderer>().bones=TestTm[1].GetComponent<SkinnedMeshRenderer>().bones;
    print(TestTm[0].GetComponent<SkinnedMeshRenderer>().bones.Length);
}
public void MatSmooth(float v)
{
 for (int ii = 0; ii < TestMat.Length; ii++)
 {
  TestMat[ii].SetFloat("_Glossiness", v);
 }
}
public void MatSpColor(float v)
{
 for (int ii = 0; ii < TestMat.Length; ii++)
 {
  // The value is used as a gray with full alpha; 0.5 gives mid-gray.
  TestMat[ii].SetColor("_SpecColor", new Color(v, v, v));
 }
}
public void MatColor(float v)
{
 for (int ii = 0; ii < TestMat.Length; ii++)
 {
  TestMat[ii].SetColor("_Color", new Color(v, v, v));
 }
}
public void Update(){
}
public void ClickAndHide(){
 gameObject.SetActive(false);
}
public void intRange(){
string[] testfff= new string[]{"1000","100000","10000000","1000000000","100000000000"};
for(int ii=0;ii<testfff.Length;ii++){
print(UnityBuiltins.parseInt(testfff[ii]));
// Prints the base-2 logarithm of each parsed value; 1000 gives about 9.97.
print(Mathf.Log(UnityBuiltins.parseInt(testfff[ii]),2));
}
}
}
