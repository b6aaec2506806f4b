/*
 * Links a ProceduralMaterial to ordinary materials and a TextMesh. Generated textures are copied
 * into every entry of Mats, and the preset string moves between the procedural material and the
 * TextMesh text. Four parameters move between ParasSaved and the material. The ProMatPara arrays
 * are parallel and indexed by parameter: type 0 is a float property, and type 1 is one component
 * of a vector property, picked by ProMatParaSub.
 */
using UnityEngine;

[System.Serializable]
public class ProMat2MatScript : MonoBehaviour 
{
    public ProceduralMaterial ProMat;
    public Material[] Mats;
    public Texture2D[] InputTexture;
    public float[] ParasSaved;
    public string[] ProMatParaNames=new string[]{"HairLengthCutHight", "HairNumber","Interstice","Rotation_Var" };
    public string[] ProMatParaTitles = new string[] { "length", "Number", "Thick", "Var" };
    public Transform[] ProMatParaTitleLocal;
    public int[] ProMatParaTypes = new int[] { 0, 0, 1, 0 };
    public int[] ProMatParaSub = new int[4];
    public float[] ProMatParaMin = new float[] { 0.01f, 20,0.5f, 0 };
    public float[] ProMatParaMax = new float[] { 0.9f, 200, 0.99f, 50};
	// Use this for initialization
	public void Start ()
    {
        
	}
	
	// Update is called once per frame
	public void Update ()
    {

	}

    public void ProMatTextureConnect()
    {
        // The i-th generated texture goes to slot NameLi[i] on every material, so the mapping
        // depends on the order in which the material returns its textures.
        string[] NameLi = new string[] { "_MainTex", "", "_BumpMap", "_OcclusionMap"};
        Texture[] ObjLi = ProMat.GetGeneratedTextures();
        MonoBehaviour.print(ObjLi.Length);
        for (int i = 0; i < ObjLi.Length; i++)for (int j = 0; j < Mats.Length; j++)Mats[j].SetTexture(NameLi[i], ObjLi[i]);
    }

    public void GetMatPreset()
    {
        GetComponent<TextMesh>().text=ProMat.preset;
    }

    public void SetMatPreset()
    {
        // The two input textures are set after the preset, then the generated textures are
        // connected to Mats again.
        ProMat.preset = GetComponent<TextMesh>().text;
        string[] ProPar = new string[] { "ColorAlpha", "input" };
        for (int i = 0; i < 2; i++)ProMat.SetProceduralTexture(ProPar[i], InputTexture[i]);
        ProMatTextureConnect();
    }

    public void SetMatPresetOnly()
    {ProMat.preset = GetComponent<TextMesh>().text;}

    public void Para2Mat()
    {
        for (int i = 0; i < ProMatParaNames.Length; i++)
        {
            int type=ProMatParaTypes[i];
            if (type==0)
            ProMat.SetProceduralFloat(ProMatParaNames[i], ParasSaved[i]);
            if (type == 1)
            {
                // The vector is read first so that only the chosen component changes; e.g. sub 0
                // and a saved value of 0.7 give (0.7, y, z, w).
                Vector4 tVector;
                tVector=ProMat.GetProceduralVector(ProMatParaNames[i]);
                tVector[ProMatParaSub[i]]=ParasSaved[i];
                ProMat.SetProceduralVector(ProMatParaNames[i],tVector);
            }
        }
    }

    /// <summary>
    /// Same transfer as Para2Mat, with the names and Interstice's component 0 written out; these
    /// match the default arrays.
    /// </summary>
    public void Para2Mat1()
    {
        ProMat.SetProceduralFloat("HairLengthCutHight", ParasSaved[0]);
        ProMat.SetProceduralFloat("HairNumber", ParasSaved[1]);
        Vector4 v1;
        v1=ProMat.GetProceduralVector("Interstice");
        v1[0]=ParasSaved[2];
        ProMat.SetProceduralVector("Interstice", v1);
        ProMat.SetProceduralFloat("Rotation_Var", ParasSaved[3]);
    }

    public void Mat2Para1()
    {
        ParasSaved = new float[4];
        ParasSaved[0]=ProMat.GetProceduralFloat("HairLengthCutHight");
        ParasSaved[1] = ProMat.GetProceduralFloat("HairNumber");
        ParasSaved[2] = ProMat.GetProceduralVector("Interstice")[0];
        ParasSaved[3] = ProMat.GetProceduralFloat("Rotation_Var");
    }
    public void Mat2Para()
    {
        // ParasSaved is reallocated with one entry per name; an entry whose type is neither 0 nor
        // 1 stays 0.
        ParasSaved=new float[ProMatParaNames.Length];
        for (int i = 0; i < ProMatParaNames.Length; i++)
        {
            int type=ProMatParaTypes[i];
            if (type==0)
                ParasSaved[i]=ProMat.GetProceduralFloat(ProMatParaNames[i]);
            if (type == 1)
                ParasSaved[i] = ProMat.GetProceduralVector(ProMatParaNames[i])[ProMatParaSub[i]];
        }
    }

    public void SetLang( int langid)
    {
        int i = langid;
        if (ProMatParaTitleLocal.Length > 0)
        {
            // A language id out of range falls back to the first title set; with no sets, the
            // titles stay as they are.
            if (i >= ProMatParaTitleLocal.Length)
                i = 0;
            ProMatParaTitles=ProMatParaTitleLocal[i].GetComponent<Array2DScript>().Strs;
        }
    }
}
