/*
 * Scatters hair instances over the triangles of a head mesh, then relaxes and colors them.
 * ScatterHair places HairObj copies on each triangle in proportion to its area and fills
 * AreaPoints with ten times as many sample points. UniformScatter then moves each hair to the
 * centroid of the samples nearest to it and scales it by how many it won. NearGroup, run every
 * frame from Update, tints each hair with the GroupColor of the nearest group locator, with the
 * distance jittered per hair. HairObjs and AreaPoints grow one element at a time through the
 * Append helpers.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class HairGroupSplitScript : MonoBehaviour
{
    public GameObject HeadMesh;
    public Transform HairGroupParent;
    public Transform HairGroupLocatorParent;

    /// <summary>
    /// Hairs per unit of the value GetArea returns; ScatterHair shows how the fractional part is
    /// turned into a whole count.
    /// </summary>
    public float HairDesity;
    public int HairCount;

    public Transform HairObj;
    public Transform HairObjParent;
    public Transform[] HairObjs;

    public Vector3[] AreaPoints;

    /// <summary>
    /// The length of the cross product of two edges from Pos[0] is the parallelogram's area, twice
    /// the area of the triangle Pos[0..2].
    /// </summary>
    public float GetArea(Vector3[] Pos)
    {
        Vector3 d1 = Pos[1] - Pos[0];
        Vector3 d2 = Pos[2] - Pos[0];
        Vector3 a = Vector3.Cross(d1, d2);
        return a.magnitude;
    }

    public Transform[] AppendTmArray(Transform[] TmAr, Transform elem)
    {
        // Each append wraps the array in a UnityScript Array and converts it back, copying every
        // element, so one call costs time linear in the array length.
        Array a = new Array((IEnumerable)TmAr);
        a.Add(elem);
        return a.ToBuiltin(typeof(Transform)) as Transform[];
    }

    public float[] AppendFloArray(float[] TmAr, float elem)
    {
        Array a = new Array((IEnumerable)TmAr);
        a.Add(elem);
        return a.ToBuiltin(typeof(float)) as float[];
    }

    public Vector3[] AppendVc3Array(Vector3[] Vc3Ar, Vector3 elem)
    {
        Array a = new Array((IEnumerable)Vc3Ar);
        a.Add(elem);
        return a.ToBuiltin(typeof(Vector3)) as Vector3[];
    }

    
    public void NearGroup()
    {
        for (int i = 0; i < HairObjs.Length;i++)
        {
            // A locator farther than 1000 units (after dither) is never picked; if none is closer,
            // the hair keeps its previous color.
            float closeDist = 1000;
            HairLineScript hairLine = HairObjs[i].GetComponent<HairLineScript>();
            for (int j = 0; j < HairGroupLocatorParent.childCount; j++)
            {
                Transform HairGroupLocator = HairGroupLocatorParent.GetChild(j);
                Transform InGroup =  HairGroupLocator.GetComponent<HairGroupLocatorScript>().InGroup;
                // RanVs holds one random offset in [-1, 1) per locator index. It grows lazily and
                // is kept, so a hair's dither stays the same from frame to frame instead of
                // flickering.
                if (hairLine.RanVs == null || hairLine.RanVs.Length <= j)
                    for (int k = hairLine.RanVs.Length; k < j + 1; k++)hairLine.RanVs = this.AppendFloArray(hairLine.RanVs, Random.value * 2 - 1);
                float s = hairLine.RanVs[j] * HairGroupLocator.GetComponent<HairGroupLocatorScript>().DistDither;

                // Adding the scaled offset makes the borders between groups ragged; e.g.
                // DistDither 0.2 and an offset of -0.5 make a locator seem 0.1 units closer.
                float dist = (HairObjs[i].position - HairGroupLocator.position).magnitude + s;
                if (dist < closeDist)
                {
                    closeDist = dist;
                    HairObjs[i].GetComponent<MeshRenderer>().material.color = InGroup.GetComponent<HairGroupScript>().GroupColor;
                }
            }
        }
    }

    public Vector3 RandomPosInTri()
    {
        float x = Random.value;
        float y = Random.value;
        // Folding (x, y) back across the line x+y=1 keeps the point inside the unit right triangle
        // while keeping the spread uniform. z stays 0, so the normal column of the basis has no
        // effect.
        if (x+y>1)
        {
            x = 1 - x;
            y = 1 - y;
        }
        return new Vector3(x, y, 0);
    }
    public void UniformScatter()
    {
        for (int i = 0; i < AreaPoints.Length; i++)
        {
            Vector3 p = AreaPoints[i];
            float closeDist = 1000;
            // A sample point with no hair closer than 1000 units goes to hair 0.
            int closeObyInd = 0;
            for (int j = 0; j < HairObjs.Length; j++)
            {
                float disT = (p-HairObjs[j].position).magnitude;
                if (disT < closeDist)
                {
                    closeDist = disT;
                    closeObyInd = j;
                }
            }
            if (HairObjs[closeObyInd].GetComponent<PostionInTime>().PosFrame.Length == 0)
                HairObjs[closeObyInd].GetComponent<PostionInTime>().PosFrame = new Vector3[] { p };

            else HairObjs[closeObyInd].GetComponent<PostionInTime>().PosFrame = (this.AppendVc3Array(HairObjs[closeObyInd].GetComponent<PostionInTime>().PosFrame, p));
        }

        // Each hair that won samples moves to their mean and gets scale sqrt(count)*0.1; e.g. 16
        // samples give 0.4, so the scale is (0.2, 0.4, 0.32). Hairs that won none keep their
        // position and scale.
        for (int i = 0; i < HairObjs.Length; i++)
        {
            Vector3 posTot = new Vector3(0, 0, 0);
            if (HairObjs[i].GetComponent<PostionInTime>().PosFrame.Length > 0)
            {
                for (int j = 0; j < HairObjs[i].GetComponent<PostionInTime>().PosFrame.Length; j++)
                    posTot = posTot + HairObjs[i].GetComponent<PostionInTime>().PosFrame[j];
                HairObjs[i].position = (posTot / HairObjs[i].GetComponent<PostionInTime>().PosFrame.Length);
                float hairScale=Mathf.Sqrt(HairObjs[i].GetComponent<PostionInTime>().PosFrame.Length)*0.1f;
                HairObjs[i].localScale = new Vector3(hairScale*0.5f, hairScale, hairScale*0.8f);
                // Clearing PosFrame lets the next call start fresh. AreaPoints is kept, so
                // repeated calls refine positions against the same samples.
                HairObjs[i].GetComponent<PostionInTime>().PosFrame = new Vector3[0];
            }
        }
    }

    public void ScatterHair()
    {
        Vector3[] vertices = HeadMesh.GetComponent<MeshFilter>().mesh.vertices;
        Vector3[] normals = HeadMesh.GetComponent<MeshFilter>().mesh.normals;
        int[] triangles= HeadMesh.GetComponent<MeshFilter>().mesh.triangles;
        Transform headTrans = HeadMesh.transform;
        for (int i=0;i<triangles.Length/3;i++)
        {
            Vector3 Ntri = normals[triangles[i*3+0]] + normals[triangles[i * 3 + 1]] + normals[triangles[i * 3 + 2]];
            Ntri = Ntri / 3;
            // The averaged vertex normal is turned into world space and serves as the hair's up
            // direction and the third basis column.
            Vector3 Poz = headTrans.TransformDirection(Ntri).normalized;
            Vector3[] PTri = new Vector3[3];
            for(int j=0;j<3;j++)PTri[j] = headTrans.TransformPoint(vertices[triangles[i * 3 + j]]);
            // The matrix maps (x, y, 0) to PTri[2] + x*(PTri[0]-PTri[2]) + y*(PTri[1]-PTri[2]), a
            // point on the world-space triangle.
            Matrix4x4 NewBasis = new Matrix4x4();
            NewBasis.SetColumn(0, PTri[0]-PTri[2]);
            NewBasis.SetColumn(1, PTri[1]-PTri[2]);
            NewBasis.SetColumn(2, Poz);
            NewBasis.SetColumn(3, PTri[2]);
            float TriArea = GetArea(PTri);
            // A random term in [-0.5, 0.5), together with the loop test j < pointCnt, gives a
            // whole count near the expected one; e.g. 2.3 + 0.2 = 2.5 places 3 hairs, while 2.3 -
            // 0.4 = 1.9 places 2.
            float pointCnt = TriArea * HairDesity+Random.value-0.5f;
            for (int j=0;j< pointCnt; j++)
            {
                Vector3 localP= NewBasis.MultiplyPoint3x4(RandomPosInTri());
                Transform hairTi = Instantiate<UnityEngine.Transform>(HairObj, localP, this.transform.rotation);
                hairTi.SetParent(HairObjParent);
                HairObjs = AppendTmArray(HairObjs, hairTi);
                // Setting forward first and then up leaves up equal to the surface normal; the
                // rotation passed to Instantiate is replaced.
                hairTi.forward=Vector3.up;
                hairTi.up = Poz;
            }
            // Ten times as many sample points as hairs are stored for UniformScatter.
            for (int j = 0; j < pointCnt*10; j++)
            {
                Vector3 localP = NewBasis.MultiplyPoint3x4(RandomPosInTri());
                AreaPoints = AppendVc3Array(AreaPoints, localP);
            }
        }
    }
	// Use this for initialization
	public void Start () 
    {
        
	}
	
	// Update is called once per frame
	public void Update ()
    {
       
        NearGroup();
	}
}
