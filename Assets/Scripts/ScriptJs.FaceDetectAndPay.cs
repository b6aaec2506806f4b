using System;
using UnityEngine;
using System.Collections;
using System.IO;
using LitJson;
using UnityEngine.UI;//必须添加这一句哦

public partial class ScriptJs : MonoBehaviour
{
	
		public virtual IEnumerator ReadScene2 (string AllinOneJsonString)
		{
			print ("++++ReadScene++++");
			common.CacuTime=Time.time+5;
			common.proceValue=0;
			float RenderPmax=204;
			common.proceValueM=RenderPmax;
			
			IniteLanguage ();
			
			JsonData OneJson=JsonMapper.ToObject(AllinOneJsonString);
			string fileName=OneJson ["data"][0].ToString();
			
			print(fileName);
			
			string SceneJson=OneJson ["data"][1].ToString();
			print(SceneJson);
			
			string MapfileName=OneJson ["data"][2].ToString();
			
			JsonData SuitJson=new JsonData();
			SuitJson=OneJson ["data"][3];
			
			
			string Prefolder = "/lorvero/";
			
			bool HasLight=GetSuitHasLight(SuitJson);
			print("HasLight:"+HasLight);
			if (HasLight) common.proceValueM=RenderPmax;
			else common.proceValueM=80;
			
			common.CacuTime=Time.time;
			GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting ();
			CacuFace.GetComponent<CaculateFaceScript>().PageCount=1;
			CacuFace.GetComponent<CaculateFaceScript>().CurrentPage=0;
			
			GlobalControl.GetComponent<TimeSlider>().PageCount=1;
			GlobalControl.GetComponent<TimeSlider>().CurrentPage=0;
			
			yield return StartCoroutine( IniteAll_y() );
			
			common.CacuTime=Time.time;
			yield return new WaitForEndOfFrame();
			common.AvatarSaved=true;
			
			NormalLight();
			
			string InPc=string.Empty;
			if (GlobalControl.GetComponent<IsAndoridScript>().InPc)
			{
				InPc="c:/";
				Prefolder ="/";
			}
			
			string MapPath= Application.persistentDataPath+"/"+ MapfileName;
			
			
			print("++MapPath:"+MapPath);
			
			
			common.faceMapPath = MapfileName;

			
			
			string PicPath= Application.persistentDataPath+Prefolder+ fileName;
			print("++PicPath:"+PicPath);
			
			
			common.PicturePath=new string[]{fileName};
			
			
			print("++++Start Load Scene");
			
			common.proceValue+=1;
			common.CacuTime=Time.time;
			CacuFace.GetComponent<CaculateFaceScript>().ChangeHairOnly=true;
			GlobalControl.GetComponent<SaveLoadSceneScript>().LoadScene(SceneJson);
			
			
			yield return new WaitForEndOfFrame();
			
			CacuFace.GetComponent<CaculateFaceScript>().GetHairLineVis();
			CacuFace.GetComponent<CaculateFaceScript>().GetEarLineVis();
			
			yield return StartCoroutine( GlobalControl.GetComponent<SaveLoadSuitJSScript>().MultiJson2Suit(SuitJson) );
			
			if (GlobalControl.GetComponent<SuitSlotScript>().HasLight) common.proceValueM=RenderPmax;
			else common.proceValueM=80;
			
			
			print("++++Load Map");
			
			WWW www1=new WWW("file://"+InPc +MapPath);
			
			
			
			yield return www1;
			yield return new WaitForEndOfFrame();
			
			
			GlobalControl.GetComponent<BakeFaceTextureScript>().FinalFaceMap=www1.texture;
			
			
			GlobalControl.GetComponent<BakeFaceTextureScript>().FaceMat.mainTexture=www1.texture;
			GlobalControl.GetComponent<BakeFaceTextureScript>().FaceMat.SetTexture("_EmissionMap",www1.texture);
			
			GlobalControl.GetComponent<BakeFaceTextureScript>().FaceViewMat.mainTexture=www1.texture;
			GlobalControl.GetComponent<BakeFaceTextureScript>().FaceViewMat.SetTexture("_EmissionMap",www1.texture);
			
			
			
			
			
			print("++++Load Pic");
			common.proceValue+=1;
			common.CacuTime=Time.time;
			WWW  www2 = new WWW("file://"+InPc+PicPath);
			yield return www2;
			yield return new WaitForEndOfFrame();

			
			print("+++F+Load Pic");
			
			
			GlobalControl.GetComponent<hh>().Jmap=www2.texture;
			
			print("++++fixAspect");
			GlobalControl.GetComponent<hh>().fixAspect();
			
			print("++++RefImages");
			GlobalControl.GetComponent<TimeSlider>().RefImages =new Texture2D[]{www2.texture};
			
			print("++++SetMat");
			GlobalControl.GetComponent<TimeSlider>().SetMat(0);
			
			print("++++Switch camera");
			GlobalControl.GetComponent<CameraControllScript>().SwitchCameraAndRebuild (2);
			
			common.proceValue+=1;
			common.CacuTime=Time.time;

			yield return new WaitForEndOfFrame();
			
			print("++++Switch UI");
			GlobalControl.GetComponent<UISwitchScript>().SwitchUI(new int[]{3});//直接进入换脸界面2014.4.21
			GlobalControl.GetComponent<UISwitchScript> ().SwitchUIR (new int[] {-1});
			
			print("++++F+read scene");
			
			
			
			Vector3 position=GlobalControl.position;
			position.x=common.CurrentStep=20;
			GlobalControl.position=position;
			
			GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] {2});
			GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] {2});
			
			TipImage.GetComponent<ShowTipScript>().TargetID=2;
			if (GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
				TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
			
			
			yield return new WaitForEndOfFrame();

			
			CacuFace.GetComponent<CaculateFaceScript>().ShiftMode=false;
			common.Rendering=false;
			yield return StartCoroutine(GlobalControl.GetComponent<FlowSetScript>().JustRender2_y(1, false ,false) );
		}
		
		//得到一个衣服
		public virtual IEnumerator getSuit(string SuitJson)
		{
			print("+++start getSuit");
			print("SuitJson:"+SuitJson);
			JsonData TheJson=new JsonData();
			TheJson.Add(SuitJson);
			
			common.proceValue=0;
			common.proceValueM=20;
			
			WaitOutOff();
			
			common.CacuTime=Time.time;
			GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
			yield return StartCoroutine( GlobalControl.GetComponent<SaveLoadSuitJSScript>().MultiJson2Suit(TheJson) );
			
			yield return StartCoroutine( common.WaitFrame());
			yield return StartCoroutine( common.WaitFrame());
			
			yield return  StartCoroutine( GlobalControl.GetComponent<WaitingLogoScript>().StopWaiting_y("ReadScene1"));
			
		}
		
		public virtual void WaitOutOff()
		{
			GlobalControl.GetComponent<FlowSetScript>().WaitOutOff ();
		}
		
		public virtual void WaitOutOn()
		{
			GlobalControl.GetComponent<FlowSetScript>().WaitOutOn();
		}

	
#if OTHER_VERSION
		//截图
		public virtual IEnumerator TestProgress ()
		{
			int ImageWidth=Screen.width;
			int ImageHight=Screen.height;
			Texture2D finalImage=new Texture2D(ImageWidth,ImageHight,TextureFormat.RGB24,false,true);
			Stt.GetComponent<T> ().Progress ();
			common.CacuTime=Time.time;
			yield return new WaitForEndOfFrame ();
			
			finalImage.ReadPixels(new Rect(0,0, ImageWidth, ImageHight), 0, 0);
			
			finalImage.Apply();
			TestObj.material.mainTexture=finalImage;

		}
	

#endif
		public virtual void TestU ()
		{

			StartCoroutine(LoadPersistentDataPathImage("113.jpg"));
		

		}
		
		public virtual void Test2 (string fileName)
		{
			StartCoroutine(LoadPersistentDataPathImage(fileName));
		}
		
		//得到一个脸
		public virtual IEnumerator loadFace2_y (string fileName, string Ftype,string facePoseJson,string faceMarkJson)
		{
			CoverText.text=fileName;
			
			
			NormalLight();
			
			GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{});
			GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{});
			
			common.proceStart=0;
			common.proceEnd=100;
			common.proceValue=0;
			common.proceValueM=34;
			
			
			
			print("---------0"+fileName);
			
			
			IniteLanguage ();
			
			common.CacuTime=Time.time+5;
			
			GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();

			DismissHud();
			
			yield return StartCoroutine(IniteAll_y() );
			
			common.CacuTime=Time.time;
			yield return new WaitForEndOfFrame();//等待一帧显示待机画面
			common.proceValue=3;
			Vector3 position=GlobalControl.position;
			position.x=common.CurrentStep=3;
			GlobalControl.position=position;
			
			GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] {1,2});
			GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] {});
			
			TipImage.GetComponent<ShowTipScript>().TargetID=5;
			if (GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
				TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
			
			GlobalControl.GetComponent<UISwitchScript>().SwitchUI(new int[]{1});
			GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(new int[]{0,1});//注意这里只是隐藏
			
			GlobalControl.GetComponent<TimeSlider>().PageCount=PageCount;
			CacuFace.GetComponent<CaculateFaceScript>().PageCount=PageCount;
			common.proceValue+=1;
			common.CacuTime=Time.time;

			if (PageCount==3)
			{
				common.PicturePath=new string[]{fileName,fileName,fileName};//记录每次更新的图片为繁忙状态


				yield return StartCoroutine(loadFace(fileName,"1",string.Empty,string.Empty) );
			}
			else
			{
				
				common.PicturePath=new string[]{fileName,fileName};
				
				yield return StartCoroutine(loadFace(fileName,"1",string.Empty,string.Empty) );
			}
			
			

			common.CreateModel=true;
			
			DraftViewPanel.gameObject.SetActive(false);

			yield return new WaitForEndOfFrame();
			
			yield return StartCoroutine(GlobalControl.GetComponent<WaitingLogoScript>().StopWaiting_y("LoadFadeData"));
		}
		
		
		public virtual IEnumerator loadFace (string fileName, string Ftype,string facePoseJson,string faceMarkJson)
		{
			GlobalControl.GetComponent<CameraControllScript>().SetAdaptingEn(false);
			
			
			CoverText.text=fileName;
			
			
			NormalLight();
			
			GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{});
			GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{});
			
			AskPay();
			
			common.proceStart=0;
			common.proceEnd=100;
			common.proceValue=0;
			common.proceValueM=34;
			
			
			
			print("---------0"+fileName);
			
			
			IniteLanguage ();
			
			common.CacuTime=Time.time+5;
			
			GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
			
			DismissHud();
			
			yield return StartCoroutine(IniteAll_y() );
			
			common.CacuTime=Time.time;
			yield return StartCoroutine( common.WaitFrame());//等待一帧显示待机画面
			
			
			const int step=3;
			
			Vector3 position=GlobalControl.position;
			position.x=common.CurrentStep=step;
			GlobalControl.position=position;
			
			GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] {1,2});
			GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] {});
			
			TipImage.GetComponent<ShowTipScript>().TargetID=5;
			if (GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
				TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
			
			
			GlobalControl.GetComponent<UISwitchScript>().SwitchUI(new int[]{1});
			GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(new int[]{0,1});
			
			
			GlobalControl.GetComponent<TimeSlider>().PageCount=PageCount;
			CacuFace.GetComponent<CaculateFaceScript>().PageCount=PageCount;
			common.proceValue+=1;
			common.CacuTime=Time.time;
			
				
				
				//---------------------创建模型---------------------------
				
				if (PageCount==2)
				{
					
					common.PicturePath=new string[]{"face_0_"+fileName,"face_1_"+fileName};
					fileNameText.text= "face_0_"+fileName;
					
					PageSlider.value=0;
					PageSlider.maxValue=1;
					yield return new WaitForSeconds(1);
					ToggleDetectFaceLocal.isOn=true;
				}
				
				
				
				common.CreateModel=true;
				
			GlobalControl.GetComponent<CameraControllScript>().FitCamPhoto();
				DraftViewPanel.gameObject.SetActive(false);

			
				yield return new WaitForEndOfFrame();
			
		}
		public virtual void FaceDetectComplete (bool bol)
		{
			
			if (bol)
				StartCoroutine(FaceDetectComplete_y());
		}
		
		public virtual IEnumerator FaceDetectComplete_y ()
		{
			
			yield return new WaitForSeconds(0.3f);
			
			Resources.UnloadUnusedAssets();
			yield return new WaitForEndOfFrame();
			System.GC.Collect();
			
			if (PageSlider.maxValue==0)
			yield return StartCoroutine(LoadPic_y() );
			else
			{
				if (PageSlider.value==1)
				{
					GlobalControl.GetComponent<TimeSlider>().SwitchPageAll(0);
					yield return StartCoroutine(LoadPic_y() );
				}
				else
				{
					GlobalControl.GetComponent<TimeSlider>().SwitchPageAll(1);
					PageSlider.value=1;
					ToggleDetectFaceLocal.isOn=false;
					yield return new WaitForSeconds(0.3f);
					ToggleDetectFaceLocal.isOn=true;
				}
			}
		}
		
			public virtual  void FaceDetectFail (bool bol)
		{
			if (bol)
			GlobalControl.GetComponent<AskUIScript>().Alert(19);
		}
		public virtual void ReGetPhoto ()
		{
			string fileName=common.PicturePath[(int)PageSlider.value];
			print("++++ReGetPhoto"+fileName);
			SDK.ActivateGetPhoto(fileName);
		}
		
		public virtual void SetPhoto ()
		{
			StartCoroutine(SetPhoto_y());
		}
	
	public virtual void AskPayB (bool bol)
	{
		if (bol) AskPay ();
	}
	public virtual void AskPay ()
	{
		print("++++AskPay");
		if (Application.platform==RuntimePlatform.WindowsEditor) SetPayed(false);
		else SDK.ActivateAskPay ();
	}
	
	public virtual void AnswerPay (string ispayed)
	{
		Debug.Log("AnswerPayed["+ispayed+"]");
		SetPayed(ispayed=="true"||ispayed=="True");
	}
	
		public virtual void AskBuyIt ()
	{
		print("++++AskBuyIt");
		GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
		if (Application.platform==RuntimePlatform.WindowsEditor) BuyDone("true");
		else SDK.ActivateBuyIt ();
	}
	
	public virtual IEnumerator BuyDone_y (string ispayed)
	{
		Debug.Log("BuyDone["+ispayed+"]");
		AskPay ();
		
	
		
		yield return StartCoroutine( common.WaitFrame() );
		yield return StartCoroutine(GlobalControl.GetComponent<WaitingLogoScript>().StopWaiting_y("BuyDone") );
		DeleteDone();
		GlobalControl.GetComponent<HairModifyScript> ().SelectNothing ();
	}
		
		public virtual void BuyDone (string ispayed)
	{
		StartCoroutine(BuyDone_y(ispayed));
	}
		public virtual void SetPayed (bool bol)
	{
		ButtonPayState.IsPayed=bol;
	}
	
		public virtual IEnumerator SetPhoto_y ()
	{
		GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
		
		yield return new WaitForSeconds(0.3f);
		ToggleDetectFaceLocal.isOn=false;
		ToggleDetectFaceLocal.isOn=true;
	}
	
		public virtual void loadFaceLocal_t (bool bol)
		{
			if (bol)
			StartCoroutine(LoadPic_y());
		}
		
		public virtual void loadFaceLocal()
		{
			StartCoroutine (LoadPic_y ());
		}
		
#if OTHER_VERSION
		public virtual IEnumerator loadFaceLocal_y ()
		{
			print("+++++loadFaceLocal");
			common.proceValue=0;
			common.proceValueM=10;
			
			WaitOutOff();
			
			common.CacuTime=Time.time;
			GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
			yield return StartCoroutine(common.WaitFrame());
			
			
			string fileName="";
			
			if (PageCount==2)
			{
				print(fileNameText.text);
				fileName="face_*_version1.txt";
				UnityEngine.Debug.Log("ggg"+Application.persistentDataPath+"/");
				string[] TextList=Directory.GetFiles(Application.persistentDataPath+"/", fileName);
				
				if (TextList.Length==0) {
					yield return StartCoroutine( FailTip_y(fileName) );
					yield break;
				}
				else
				{
					fileName=TextList[0].Substring(TextList[0].IndexOf("face_"));//bng2.txt
					fileName=fileName.Substring(0,(fileName.Length-12));//bng2.txt
				}
				
				
				
				print("++fileName"+fileName);
				common.proceValue+=1;
				common.CacuTime=Time.time;
				
				fileName=fileName.Substring(0,(fileName.Length-6));//bng0.txt
				
				WWW www = new WWW("file://"+Application.persistentDataPath+"/"+fileName);
				yield return www;
				yield return new WaitForEndOfFrame();
				
				
				float AspectRatio=(float)www.texture.width/www.texture.height;
				AspectRatio=AspectRatio*1024/common.faceWidth;
				print ("ASP"+AspectRatio);
				www.texture.Resize((int)(1024*AspectRatio),1024);
				
				
				common.proceValue+=1;
				common.CacuTime=Time.time;
				
				
				www.texture.Compress(true);
				
				
				common.PicturePath=new string[]{"face_0_"+fileName,"face_1_"+fileName};
				fileNameText.text= "face_0_"+fileName;
				
				PageSlider.value=0;
				PageSlider.maxValue=1;
				ToggleDetectFaceLocal.isOn=false;
			}
			if (PageCount==3)
			{
				string splitString="face_*_version1.txt";
				if (splitString.Contains (".")==false) splitString+=".txt";
				
				string[] TextList=Directory.GetFiles(Application.persistentDataPath+"/", splitString);
				
				
				if (TextList.Length==0) {
					fileName="face_0_version1.txt";
					yield return StartCoroutine( FailTip_y(fileName) );
					yield break;
				}
				
				print(TextList[0]);
				//aa15xxxmianb5.txt
				print(""+TextList[0].IndexOf("1.txt"));
				
				
				
				
				
				fileName=TextList[0].Substring(TextList[0].LastIndexOf("_"));//_5.txt
				fileName=fileName.Substring(0,(fileName.IndexOf("_")-2));//_5.txt
				WWW www = new WWW("file://"+Application.persistentDataPath+"/"+fileName);
				yield return www;
				yield return new WaitForEndOfFrame();
				float AspectRatio=(float)www.texture.width/www.texture.height;
				AspectRatio=AspectRatio*1024/common.faceWidth;
				
				
				
				www.texture.Resize((int)(1024*AspectRatio),1024);
				common.PicturePath=new string[]{fileName,fileName,fileName};
				fileNameText.text= fileName;
			}
			
			
			common.proceValue+=1;
			common.CacuTime=Time.time;
			
			ToggleDetectFaceLocal.isOn=true;
			
			common.CreateModel=true;
			
			
		}
#endif
		public virtual IEnumerator  loadFaceOld (string fileName,string Ftype)
		{
			CoverText.text=fileName;
			print("---------0"+fileName);
			
			NormalLight();
			
			GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{});
			GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{});
			common.proceStart=0;
			common.proceEnd=100;
			common.proceValue=0;
			common.proceValueM=34;
			
			IniteLanguage ();
			
			common.CacuTime=Time.time+5;
			
			GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
			
			DismissHud();
			
			yield return StartCoroutine(IniteAll_y() );
			
			common.CacuTime=Time.time;
			yield return new WaitForEndOfFrame();//等待一帧显示待机画面
			
			
			const int step=1;
			
			Vector3 position=GlobalControl.position;
			position.x=common.CurrentStep=step;
			GlobalControl.position=position;
			
			GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] {1,2});
			GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] {});
			
			TipImage.GetComponent<ShowTipScript>().TargetID=5;
			if (GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
				TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
			
			
			GlobalControl.GetComponent<UISwitchScript>().SwitchUI(new int[]{1});
			GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(new int[]{0,1});
			

			GlobalControl.GetComponent<TimeSlider>().PageCount=PageCount;
			CacuFace.GetComponent<CaculateFaceScript>().PageCount=PageCount;
			
			common.proceValue+=1;
			common.CacuTime=Time.time;
			
			if (PageCount==3)
			{
				common.PicturePath=new string[]{fileName,fileName,fileName};//记录每次更新的图片为繁忙状态


				yield return StartCoroutine(loadFace(fileName,"1",string.Empty,string.Empty) );
			}
			else
			{
				
				common.PicturePath=new string[]{"face_0_"+fileName,"face_1_"+fileName};
				
				yield return StartCoroutine(loadFace2_y(fileName,"1",string.Empty,string.Empty) );
			}
			
			
			
			common.CreateModel=true;
			
			 GlobalControl.GetComponent<CameraControllScript>().FitCamPhoto();
			
		}
		
#if OTHER_VERSION
		public virtual void TestloadFaceOldLocal ()
		{
			StartCoroutine(TestloadFaceOldLocal_y());
		}
		
		public virtual IEnumerator   TestloadFaceOldLocal_y ()
		{
			if  (!Application.isEditor) yield break;
			
			
			print("***TestloadFaceOldLocal");
			common.proceValue=0;
			common.proceValueM=10;
			
			WaitOutOff();
			
			common.CacuTime=Time.time;
			GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
			yield return StartCoroutine(common.WaitFrame());
			
			
			string fileName="*";
			fileName=fileName+"0000version1.txt";//这么写为了避免和0000"+".txt"匹配bug
			
			UnityEngine.Debug.Log("ggg"+Application.persistentDataPath+"/");
			string[] TextList=Directory.GetFiles(Application.persistentDataPath+"/", fileName);
			
			
			
			if (TextList.Length==0)
			{
				print("TextList.Length==0");
				fileName="asdasdasdasdasdasdasdasdasdasdasdas";
			}
			else
			{
				print(TextList[0]);
				//aa15xxxmianb5.txt
				print(""+TextList[0].IndexOf("1.txt"));
				
				fileName=TextList[0].Substring(TextList[0].IndexOf("a_text"));//bng2.txt
				fileName=fileName.Substring(0,(fileName.Length-12));//bng2.txt
			}
			
			
			
			print("++fileName"+fileName);
			common.proceValue+=1;
			common.CacuTime=Time.time;
			
			fileName=fileName.Substring(0,(fileName.Length-6));//bng0.txt
			
			WWW www = new WWW("file://"+Application.persistentDataPath+"/"+fileName);
			yield return www;
			yield return new WaitForEndOfFrame();
			
			
			float AspectRatio=(float)www.texture.width/www.texture.height;
			AspectRatio=AspectRatio*1024/common.faceWidth;
			print ("ASP"+AspectRatio);
			www.texture.Resize((int)(1024*AspectRatio),1024);
			
			
			common.proceValue+=1;
			common.CacuTime=Time.time;
			
			
			www.texture.Compress(true);
			common.PicturePath=new string[]{"face_0_"+fileName,"face_1_"+fileName};
			fileNameText.text= "face_0_"+fileName;
			

			
			common.proceValue+=1;
			common.CacuTime=Time.time;
			
			common.CreateModel=true;
			GlobalControl.GetComponent<CameraControllScript>().FitCamPhoto();
			
		}
		
#endif
		public virtual void ShowNewFeature (string Sver)
		{	
			Debug.Log("ShowNewFeature"+Sver);
			GlobalControl.GetComponent<NewFeatureTipScript>().GetShowPanel (Sver);
		}

	public virtual void Main ()
	{
	}
}
