/*
 * Drives the attached camera with an off-center perspective projection each LateUpdate: the
 * frustum edges are fractions of the near plane's size, so the view can be shifted without moving
 * the camera. PerspectiveOffCenter builds the projection matrix from those edges.
 */
using UnityEngine;
using System;
[Serializable]
public class CamTMScript: MonoBehaviour{
public Camera cam;
[ExecuteInEditMode]
    public float left= -0.2f;
    public float right =0.2f;
    public float top =0.2f;
    public float bottom =-0.2f;

 public float leftX =-0.5f;
    public float rightX =0.5f;
    public float topX =0.5f;
    public float bottomX =-0.5f;
    public void LateUpdate(){
        // Near-plane height is 2·near·tan(fov/2); near 0.3 and fov 60 give about 0.346, and an
        // aspect of 16:9 then gives a width of about 0.616.
        float clip_plane = (cam.nearClipPlane * Mathf.Tan((cam.fieldOfView * 0.5f) * Mathf.Deg2Rad) * 2.0f);
        float camera_width = clip_plane * cam.aspect;
        // left, right, top and bottom are overwritten every frame, so the X fields are the ones to
        // set; ±0.5 gives the usual centered frustum.
        this.left = camera_width * this.leftX;
        this.right = camera_width * this.rightX;
        this.top = clip_plane * this.topX;
        this.bottom = clip_plane * this.bottomX;
        Matrix4x4 m= PerspectiveOffCenter(this.left, this.right, this.bottom, this.top, cam.nearClipPlane, cam.farClipPlane);
        cam.projectionMatrix = m;
    }
 static public Matrix4x4 PerspectiveOffCenter(float left, float right, float bottom, float top, float near, float far)
 {
     float x = 2.0f * near / (right - left);
     float y = 2.0f * near / (top - bottom);
     float a = (right + left) / (right - left);
     float b = (top + bottom) / (top - bottom);
     float c = -(far + near) / (far - near);
     float d = -(2.0f * far * near) / (far - near);
     float e = -1.0f;
     Matrix4x4 m;
     m= new Matrix4x4();
     m[0, 0] = x; m[0, 1] = 0; m[0, 2] = a; m[0, 3] = 0;
     m[1, 0] = 0; m[1, 1] = y; m[1, 2] = b; m[1, 3] = 0;
     m[2, 0] = 0; m[2, 1] = 0; m[2, 2] = c; m[2, 3] = d;
     m[3, 0] = 0; m[3, 1] = 0; m[3, 2] = e; m[3, 3] = 0;
     return m;
 }
}
