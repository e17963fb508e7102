/*
 * Captures screenshots into a child RawImage and keeps them as JPEG bytes. The camera path renders
 * the main camera into a half-size RenderTexture, copies it into a reused texture and calls
 * SaveImg. SaveImg writes the file and passes a W-suffixed name to Watermark, then shares that
 * second file and saves it to the album. The screen path hides the children, reads the whole
 * screen into a new texture and keeps the bytes without saving them.
 */
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;

public class VuforiaScreenCapture : MonoBehaviour
{
	private RawImage img;
	private RenderTexture rt;
	private Texture2D texture;

	private int imgDataIndex;
	private byte[] imgData;

	private System.Action saveEndCallBack;

	void Awake()
	{
		img = GetComponentInChildren<RawImage>();

		// Half the screen size with a 16-bit depth buffer, for example 960x540 on a 1920x1080
		// screen; the size is fixed at Awake.
		rt = new RenderTexture(Screen.width / 2, Screen.height / 2, 16);
		texture = new Texture2D(rt.width, rt.height);
	}

	void OnDestroy()
	{
		rt.Release();
		Destroy(texture);
	}

	private void OnDisable()
	{
		ShareUtil.ClearShareImg();
		imgData = null;
	}

	#region OtherMethod
	/// <summary>
	/// 调动摄像机方式截屏
	/// </summary>
	public void CaptureMain()
	{
		StartCoroutine(CaptureMainCamera());
	}

	/// <summary>
	/// 屏幕截图方式截屏
	/// </summary>
	public void CaptureScreen()
	{
		StartCoroutine(CaptureScreenShoot());
	}

    /// <summary>
    /// 保存截图信息
    /// </summary>
    /// <param name="cb"></param>
    public void SaveImg(System.Action cb)
	{
		// Global.CurrentTime names the archive entry, the image and the second file with a W
		// suffix.
		string saveName = Global.CurrentTime;
		string imageName = saveName + ".jpg";
		string Watermarkname = saveName + "W.jpg";
		ArchiveManager.Instance.WriteArchiveInfo(saveName, imageName);

		string path = ShareUtil.GetSaveImgPath() + "/" + imageName;
		string dir = System.IO.Path.GetDirectoryName(path);
		// Creates the folder on first use; imgData must hold a capture, which OnDisable clears.
		if (!System.IO.Directory.Exists(dir))
		{
			System.IO.Directory.CreateDirectory(dir);
		}

		System.IO.File.WriteAllBytes(path, imgData);

		MSingleton<Watermark>.Instance.ScreenPicture(ShareUtil.GetSaveImgPath() + "/", Watermarkname);
		string srcDataPath = ShareUtil.GetSaveImgPath() + "/" + Watermarkname;
		ShareUtil.PushShareName(Watermarkname, "jpg", 1);
		ShareUtil.SaveImgToAlbum(srcDataPath);

		// Stored because CaptureMainCamera passes saveEndCallBack back in, so camera captures
		// reuse the last callback given here.
		saveEndCallBack = cb;
		if (saveEndCallBack != null)
		{
			saveEndCallBack();
		}
	}

	private void ImageSaved()
	{
		
		if (saveEndCallBack != null)
		{
			saveEndCallBack();
		}
	}
	#endregion

	#region CaptureMethod
	/// <summary>
	/// 截图 调动摄像机方式
	/// </summary>
	/// <returns></returns>
	private IEnumerator CaptureMainCamera()
	{
		yield return new WaitForEndOfFrame();

		// ReadPixels copies from the active RenderTexture, so rt is made active for the read and
		// cleared afterwards.
		Camera.main.targetTexture = rt;
		Camera.main.Render();

		RenderTexture.active = rt;
		texture.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
		texture.Apply();
		RenderTexture.active = null;

		// A screen shot shown before is dropped.
		if (img.texture != texture)
		{
			Destroy(img.texture);
		}
		img.texture = texture;

		// Sends the camera's output back to the screen.
		Camera.main.targetTexture = null;

		//保存当前图片
		byte[] data = texture.EncodeToJPG();
		imgData = data;
		ShareUtil.PushShareImg(data);
		SaveImg(saveEndCallBack);
	}
	/// <summary>
	/// 截图 屏幕截图方式
	/// </summary>
	/// <returns></returns>
	private IEnumerator CaptureScreenShoot()
	{
		// Children, which may include the preview, are hidden so they are absent from the frame
		// read; their own active flags are saved for restoring.
		int count = transform.childCount;
		bool[] wasActive = new bool[count];
		for (int i = 0; i < count; i++)
		{
			wasActive[i] = transform.GetChild(i).gameObject.activeSelf;
			transform.GetChild(i).gameObject.SetActive(false);
		}

		yield return new WaitForEndOfFrame();

		// ReadPixels reads the finished frame here, which is available only after
		// WaitForEndOfFrame.
		Texture2D tex = new Texture2D(Screen.width, Screen.height);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
		tex.Apply();

		// The previous screen shot is dropped; the camera capture's texture is kept for reuse.
		if (img.texture != texture)
		{
			Destroy(img.texture);
		}
		img.texture = tex;

		// This path does not call SaveImg; saving needs a separate call.
		byte[] data = tex.EncodeToJPG();
		ShareUtil.PushShareImg(data);
		imgData = data;

		// Each child gets back the state it had before the shot.
		for (int i = 0; i < count; i++)
		{
			transform.GetChild(i).gameObject.SetActive(wasActive[i]);
		}
	}
	#endregion
}
