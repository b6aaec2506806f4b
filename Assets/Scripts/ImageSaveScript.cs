using UnityEngine;

[System.Serializable]
public class ImageSaveScript : MonoBehaviour
{
	public string[] ImageList = new string[0];

	// The image is stored as the next JPEG of the list beside rendering.jpg; the full-render path
	// then frees the captures and hands over to the native filter screen.
	public virtual void SaveImageList (Texture2D Image)
	{
		string ImageName = "rendering" + ImageList.Length + ".jpg";
		System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + ImageName, Image.EncodeToJPG());
		ImageList = common.AppendStrArray(ImageList, ImageName);
		StartCoroutine(GetComponent<RenderImageScript>().RenderImageFull());
	}
}
