/*
 * Edits ProceduralMaterial parameters through generated UI sliders and rebuilds the textures once
 * editing pauses. GetAllValues builds one slider per parameter described by the ProMat2MatScript
 * on ThisAcc's first preset text and loads its current value. Slider callbacks reach ChangePara
 * and its siblings, which write to every ProMat and set RebuildIt. Update waits for a quiet moment
 * with the mouse released and runs RebuildMatImid under UICover. It hides the cover when
 * processing ends or 1.5 seconds have passed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class ProMatScript : MonoBehaviour {
	public ProceduralMaterial[] ProMat; 
	public Transform ThisAcc;
    public bool RebuildIt=false;
	/// <summary>
	/// Frames since the last parameter change, counted up to 50 by Update; a rebuild needs more
	/// than 5.
	/// </summary>
	public int ChangeIt=0;

	public RectTransform UICover;
	public Slider ParaSlider;
	public Slider[] Sliders;
	public RectTransform ProCont;

	public string[] ProMatParaTitles0={"length","Number","Thick","Var"};
	public string[] ProMatParaTitles1={"长度","密度","粗细","打乱"};
    public bool ChangeMode=false;
	public bool Rebuilding=false;
	public float Btime;

	/// <summary>
	/// Slider values captured when the sliders were built; CancelAll restores them.
	/// </summary>
	public float[] PreParaValue;
	
	void Start () {
	
	}

	public virtual void GetAllValues1(){
	    ChangeMode=false;
		if(ProMat.Length>0){
			Sliders[0].value=ProMat[0].GetProceduralFloat("HairLengthCutHight");
			Sliders[1].value=ProMat[0].GetProceduralFloat("HairNumber");
			Sliders[2].value=ProMat[0].GetProceduralVector("Interstice")[0];
			Sliders[3].value=ProMat[0].GetProceduralFloat("Rotation_Var");
        }
		ChangeMode=true;
	}
	
	public virtual void GetAllValues(){
        // Writes stay off while slider values are assigned, because setting Slider.value fires its
        // change callback, which would write back into the materials and schedule a rebuild.
        ChangeMode=false;
		TextMesh theParaTextSrc=ThisAcc.GetComponent<ClickAndSelectScript>().MatPresetTextObj[0];
		ProMat2MatScript p2ms=theParaTextSrc.GetComponent<ProMat2MatScript>();
		string[] proMatParaNames=p2ms.ProMatParaNames;
		string[] proMatParaTitles=p2ms.ProMatParaTitles;
		// The built-in titles are used only when the preset has no localized titles: zh_cn gets
		// ProMatParaTitles1 and every other language gets ProMatParaTitles0.
		if(p2ms.ProMatParaTitleLocal==null || p2ms.ProMatParaTitleLocal.Length==0)
		if(common.Lang=="zh_cn")
			proMatParaTitles=ProMatParaTitles1;
		else 
			proMatParaTitles=ProMatParaTitles0;
		int[] proMatParaTypes=p2ms.ProMatParaTypes;
		int[] proMatParaSub=p2ms.ProMatParaSub;
		
		if(ProMat.Length>0){
			for(int i=0;i<Sliders.Length;i++)
				if(Sliders[i]!=null)
					GameObject.Destroy(Sliders[i].gameObject);

			Sliders=new Slider[proMatParaNames.Length];
			PreParaValue=new float[proMatParaNames.Length];
			for(int i=0; i<proMatParaNames.Length;i++){
				Slider ss=(Slider)Instantiate(ParaSlider);
                Sliders[i]=ss;
				ss.gameObject.SetActive(true);
				ss.transform.parent=ParaSlider.transform.parent;
				ss.transform.localScale=ParaSlider.transform.localScale;
				ss.transform.localRotation=ParaSlider.transform.localRotation;
				// Sliders stack downward 55 units apart, starting at -50; for example the third
				// slider (i=2) sits at y = -160.
				ss.GetComponent<RectTransform>().anchoredPosition=new Vector3(-10f,-55f*i-50,0);
				Vector3 tempV=ss.transform.localPosition;
				tempV.z=0;
				ss.transform.localPosition=tempV;
				ss.GetComponent<ProMatSliderScript>().ParaName.text=proMatParaTitles[i];
				ss.GetComponent<ProMatSliderScript>().ProMatID=i;
				ss.GetComponent<ProMatSliderScript>().GlobalControl=transform;
				ss.maxValue=p2ms.ProMatParaMax[i];
				ss.minValue=p2ms.ProMatParaMin[i];
				// Type 0 is a float parameter and type 1 is one component of a vector parameter,
				// chosen by proMatParaSub. Any other type leaves the slider at its default.
				int theType=proMatParaTypes[i];
				if(theType==0)
			    	Sliders[i].value=ProMat[0].GetProceduralFloat(proMatParaNames[i]);
					else if(theType==1)
						Sliders[i].value=ProMat[0].GetProceduralVector(proMatParaNames[i])[proMatParaSub[i]];

				PreParaValue[i]=Sliders[i].value;
			}
    		ProCont.offsetMin= new Vector2(0,-40);
    		// The content height grows by 45 per parameter, so 4 parameters give 180.
    		ProCont.offsetMax= new Vector2(0,proMatParaNames.Length*45f);
		}
		
		Resources.UnloadUnusedAssets();
		ChangeMode=true;

	}

	public virtual void ClearAll1(){
		ClearAll();
		ThisAcc=null;
		ProMat=new ProceduralMaterial[0];
	}

	/// <summary>
	/// Clears the cache of each material and destroys it, waiting a frame after each one, then
	/// removes the sliders.
	/// </summary>
	public virtual IEnumerator ClearAll2_y(){
		print("ClearAll2_y");
		for(int i=0;i<ProMat.Length;i++){
			if(ProMat[i]!=null){
				ProMat[i].ClearCache();
				Destroy(ProMat[i]);
				yield return StartCoroutine(common.WaitFrame());
			}
		}
		
		ClearAll();
		ThisAcc=null;
		yield return null;
	}
	public virtual void ClearAll(){
		for(int i=0;i<Sliders.Length;i++)
			if(Sliders[i]!=null)
				Destroy(Sliders[i].gameObject);
	}

	/// <summary>
	/// Relies on PreParaValue lining up with Sliders, as set up in GetAllValues.
	/// </summary>
	public virtual void CancelAll(){
		for(int i=0;i<Sliders.Length;i++)
			Sliders[i].value=PreParaValue[i];
	}

	/// <summary>
	/// Only leaving the mode (false) restores the earlier values; entering it does nothing.
	/// </summary>
	public virtual void ProMatMode(bool bol){
		if(bol==true)
			return;
	    CancelAll();
	}

	void Update() {
		if(ChangeIt<50)
			ChangeIt++;

		// The rebuild waits until at least 6 frames after the last change with the left button up,
		// so dragging a slider does not rebuild every frame.
		if(ChangeIt>5 && RebuildIt &&!Input.GetMouseButton(0)){
			RebuildIt=false;

			StartCoroutine(RebuildMatImid());
		}
		if(Rebuilding){
			bool rt =false;
			for(int i=0;i<ProMat.Length;i++){
				rt=rt || ProMat[i].isProcessing;
				print(ProMat[i].isProcessing);
			}
			// The cover hides once no material is processing, or 1.5 seconds after the rebuild
			// started.
			if(!rt || Time.time-Btime > 1.5f){
				UICover.gameObject.SetActive(false);
				Rebuilding=false;
			}
		}
	}

	
	public virtual void ChangePara(int Pid,float vle){
        
		if(ChangeMode){
			TextMesh theParaTextSrc=ThisAcc.GetComponent<ClickAndSelectScript>().MatPresetTextObj[0];
			ProMat2MatScript p2ms=theParaTextSrc.GetComponent<ProMat2MatScript>();
			string[] proMatParaNames=p2ms.ProMatParaNames;
			int[] proMatParaTypes=p2ms.ProMatParaTypes;
			int[] proMatParaSub=p2ms.ProMatParaSub;
	
			for(int i=0;i<ProMat.Length;i++){
				int theType=proMatParaTypes[Pid];
				if(theType==0){
			    	ProMat[i].SetProceduralFloat(proMatParaNames[Pid],vle);
				
					// HairLengthCutlow follows 0.3 below the new height and never goes under 0:
					// 0.8 gives 0.5, 0.2 gives 0.
					if(proMatParaNames[Pid]=="HairLengthCutHight")
						if(vle>0.3f)
							ProMat[i].SetProceduralFloat("HairLengthCutlow",vle-0.3f);
						else
							ProMat[i].SetProceduralFloat("HairLengthCutlow",0);
				}
				else if(theType==1){
					Vector4 tempVec=ProMat[i].GetProceduralVector(proMatParaNames[Pid]);
					tempVec[proMatParaSub[Pid]]=vle;
					ProMat[i].SetProceduralVector(proMatParaNames[Pid],tempVec);
				}
			}
	        RebuildIt=true;
			ChangeIt=0;
		}
	}
	public virtual void ChangeNumber(float vle){
		if(ChangeMode){
			for(int i=0;i<ProMat.Length;i++){
				ProMat[i].SetProceduralFloat("HairNumber",vle);
	            RebuildIt=true;
				ChangeIt=0;
			}
		}
	}
	public virtual void ChangeVaris(float vle){
		if(ChangeMode){
			for(int i=0;i<ProMat.Length;i++){
				ProMat[i].SetProceduralFloat("Rotation_Var",vle);
				RebuildIt=true;
				ChangeIt=0;
	}
		}

	}
	public virtual void ChangeLength(float vle){
		if(ChangeMode){
			for(int i=0;i<ProMat.Length;i++){
	         	// Length is raised to at least 0.001 before the same low-cut rule is applied.
	         	if(vle<0.001f)
					vle=0.001f;
				ProMat[i].SetProceduralFloat("HairLengthCutHight",vle);
				if(vle>0.3f)
					ProMat[i].SetProceduralFloat("HairLengthCutlow",vle-0.3f);
				else
					ProMat[i].SetProceduralFloat("HairLengthCutlow",0);

                RebuildIt=true;
				ChangeIt=0;
			}
		}
	}
	public virtual void ChangeThick(float vle){
		if(ChangeMode){
			for(int i=0;i<ProMat.Length;i++){
				Vector4 tempV=ProMat[i].GetProceduralVector("Interstice");
				tempV[0]=vle;
				ProMat[i].SetProceduralVector("Interstice",tempV);
                RebuildIt=true;
				ChangeIt=0;
			}
		}
	}



	public virtual void RebuildMat(){
		for(int i=0;i<ProMat.Length;i++)
			ProMat[i].RebuildTextures();
	}

	/// <summary>
	/// The cover is shown and given an end of frame and a fixed update to appear before
	/// RebuildTextures runs. Rebuilding is set afterward, so Update only starts polling
	/// isProcessing once the rebuild has been issued.
	/// </summary>
	public virtual IEnumerator RebuildMatImid(){
		UICover.gameObject.SetActive(true);
    	common.CacuTime=Time.time;
		yield return new WaitForEndOfFrame();
		print("+++");
		yield return new WaitForFixedUpdate();
		for(int i=0;i<ProMat.Length;i++)
			ProMat[i].RebuildTextures();

		yield return new WaitForEndOfFrame();
		Rebuilding=true;
		Btime=Time.time;
	}
}
