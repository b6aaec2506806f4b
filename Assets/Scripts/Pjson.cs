/*
 * Reads numbers out of parsed LitJson trees: landmark points, model positions and face pose
 * angles. Each getter walks a fixed path of keys, turns the leaf into text and parses it as a
 * float, so a missing key or a non-numeric leaf fails at lookup or parse. Vec2 and Vec3 are plain
 * serializable holders for the results.
 */
using System;
using UnityEngine;
using LitJson;
using UnityScript.Lang;

[Serializable]
public class Vec2
{
	public float x  ;
	public float y  ;
			
}
[Serializable]
public class Vec3
{
	public float x  ;
	public float y  ;
	public float z  ;
		
}

[Serializable]
public class Pjson : MonoBehaviour
{

    
	public virtual void Start ()
	{
		
	}
	
	public virtual void Update ()
	{
	
	}
	
	/// <summary>
	/// Reads the named landmark from the first element of the "result" array; hh.ReadJson calls
	/// this once per marker name.
	/// </summary>
	public virtual Vec2 getLandMarkByName (JsonData json, string name)
	{
		double x = UnityBuiltins.parseFloat(json["result"][0]["landmark"][name]["x"].ToString());
		double y = UnityBuiltins.parseFloat(json["result"][0]["landmark"][name]["y"].ToString());
		
		Vec2 c = new Vec2( );
		c.x  = (float)x;
	    c.y = (float) y;
		return c;
		
	}
	
	public virtual Vector3 getModelByNameOld (JsonData json, string name)
	{
		double x = UnityBuiltins.parseFloat(json["position"][0][name]["x"].ToString());
		double y = UnityBuiltins.parseFloat(json["position"][0][name]["y"].ToString());
		double z = UnityBuiltins.parseFloat(json["position"][0][name]["z"].ToString());
		
		return new Vector3((float)x,(float)y, (float)z);
	}
	
	/// <summary>
	/// Unlike getModelByNameOld, the named entry sits directly under "position" rather than inside
	/// its first array element.
	/// </summary>
	public virtual Vector3 getModelByName (JsonData json, string name)
	{
		double x = UnityBuiltins.parseFloat(json["position"][name]["x"].ToString());
		double y = UnityBuiltins.parseFloat(json["position"][name]["y"].ToString());
		double z = UnityBuiltins.parseFloat(json["position"][name]["z"].ToString());
		
		return new Vector3((float)x,(float)y, (float)z);
	}
	
	public virtual double getRootValue (JsonData json, string name)
	{
		return UnityBuiltins.parseFloat(json[name].ToString());
	}
	/// <summary>
	/// Returns pitch, yaw and roll of the first face as x, y and z, in that order; hh.ReadJson
	/// copies them into CamAngle.
	/// </summary>
	public virtual Vec3 getPose (JsonData json)
	{
		float x = UnityBuiltins.parseFloat(json["face"][0]["attribute"]["pose"]["pitch_angle"]["value"].ToString());
		float y = UnityBuiltins.parseFloat(json["face"][0]["attribute"]["pose"]["yaw_angle"]["value"].ToString());
		float z = UnityBuiltins.parseFloat(json["face"][0]["attribute"]["pose"]["roll_angle"]["value"].ToString());
		
		Vec3 d = new Vec3( );
		d.x = x; d.y = y;d.z = z;
		return d;
	}
	
	public virtual void Main ()
	{
		
	}
}
