/*
 * Reverses mesh faces: FlipNormal swaps the last two indices of every triangle, reversing its
 * winding so it faces the other way.
 */
using UnityEngine;
using System;

[Serializable]
public class testFlipNormalScript: MonoBehaviour{
public testFlipNormalScript(){
}
public void Start(){
}
public void FlipNormal(Mesh tmesh)
{
// flip all triangles by exchanging indices
int[] triArr = tmesh.triangles;
for(int j=0; j<triArr.Length/3; j++)
{
int temp = triArr[j*3+1];
triArr[j*3+1] = triArr[j*3+2];
triArr[j*3+2] = temp;
}
tmesh.triangles = triArr;
}
public void Update(){
}
}
