/*
 * Loads textures by name into RawImage components, caching them in memory and on disk. A
 * RemoteImage registers with the RemoteImageManager singleton under its current imgName. The
 * manager serves a name from memory first, then from a file under the runtime package path, and
 * otherwise downloads it from Global.resServerHost in a coroutine and saves the bytes to that
 * file. When a load ends, every component waiting on the name gets the texture, and the waiting
 * list is cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(RawImage))]
public class RemoteImage : MonoBehaviour
{
    public string imgName;
    private RawImage img = null;

    public void SetImgName(string imgUrl)
    {
        // Leaves the old name's waiting list, so a load still running for it does not overwrite the
        // new texture.
        RemoteImageManager.Instance.UnReqRemoteImage(this);
        imgName = imgUrl;
        // Reads img, so Awake must have run first. A request is made only if the shown texture is
        // missing or named differently.
        if (img.texture == null || img.texture.name != imgName)
        {
            RemoteImageManager.Instance.ReqRemoteImage(this);
        }
    }

    public void Refresh() {
        if (img != null) {
            if (img.texture == null || img.texture.name != imgName)
            {
                // Dropping and re-adding leaves the component waiting once and starts a load if
                // none is running.
                RemoteImageManager.Instance.UnReqRemoteImage(this);
                RemoteImageManager.Instance.ReqRemoteImage(this);
            }
        }
    }

    void Awake()
    {
        TSingleton<ManagerCollect>.Instance.AddManager<TaskManager>("TaskManager");
        img = GetComponent<RawImage>();
    }

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
    }

    void OnDestroy()
    {
        // Leaves the waiting list so that a load finishing later does not touch a destroyed
        // component.
        RemoteImageManager.Instance.UnReqRemoteImage(this);
    }

    public RawImage Image
    {
        get
        {
            return img;
        }
    }
}

/// <summary>
/// 远程图片管理器
/// </summary>
public class RemoteImageManager
{
    private static RemoteImageManager _instance;

    /// <summary>
    /// Maps each name to the components waiting for it. Lists are emptied when a load ends but are
    /// kept in the dictionary.
    /// </summary>
    private Dictionary<string, List<RemoteImage>> reqDict = new Dictionary<string, List<RemoteImage>>();

    /// <summary>
    /// The shown code only adds entries, so a cached name is served without file or network access.
    /// </summary>
    private Dictionary<string, Texture2D> textureDict = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Names with a load in progress, so repeated requests for one name start a single load.
    /// </summary>
    private List<string> workingReq = new List<string>();

    private RemoteImageManager()
    {
    }

    public static RemoteImageManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RemoteImageManager();
            }
            return _instance;
        }
    }

    public void ReqRemoteImage(RemoteImage img)
    {
        if (img == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(img.imgName))
        {
            DebugConsole.Log(string.Format("req remote image erorr,url is null,image go name:{0}", img.gameObject.name));
            return;
        }

        List<RemoteImage> list = null;
        if(!reqDict.TryGetValue(img.imgName,out list))
        {
            list = new List<RemoteImage>();
            reqDict.Add(img.imgName, list);
        }
        if(!list.Contains(img))
        {
            list.Add(img);
        }

        StartReqImg(img.imgName);
    }

    public void UnReqRemoteImage(RemoteImage img)
    {
        if (img == null)
        {
            return;
        }

        string url = img.imgName;
        if (String.IsNullOrEmpty(url))
        {
            return;
        }
        // Must be called with the name the component was registered under, because the lookup uses
        // imgName as it is now.
        if (!reqDict.ContainsKey(url))
        {
            return;
        }
        List<RemoteImage> list = reqDict[url];
        if (list.Contains(img))
        {
            list.Remove(img);
            if (list.Count == 0)
            {
                //有请求，但没有任务需要处理，暂时不处理，因为现在是分配一个通用图片然后复制，复制的图片创建成本太高
            }
        }
    }

    private void StartReqImg(string imgName)
    {
        if (workingReq.Contains(imgName))
        {
            return;
        }

        if (textureDict.ContainsKey(imgName))
        {
            OnReqEnd(imgName);
            return;
        }

        workingReq.Add(imgName);
        // Names may include folders, so the parent directory is created before the file is read or
        // written.
        string destPath = string.Format("{0}/img/{1}", AppPlatform.GetRuntimePackagePath(), imgName);
        string destDirectory = Path.GetDirectoryName(destPath);
        if(!Directory.Exists(destDirectory))
        {
            Directory.CreateDirectory(destDirectory);
        }

        if (File.Exists(destPath))
        {
            byte[] bytes = File.ReadAllBytes(destPath);
            // The 2x2 size is only a starting size. LoadImage replaces it with the decoded image's
            // size.
            Texture2D texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            texture.LoadImage(bytes);
            textureDict.Add(imgName, texture);

            OnReqEnd(imgName);
        }
        else
        {
            Global.TaskManager.StartCoroutine(ReqServerImg(imgName));
        }
    }

    private IEnumerator ReqServerImg(string imgName)
    {
        string url = Global.resServerHost + imgName;
        DebugConsole.Log(string.Format("[Remote Image]:start download {0}", url));
        WWW www = new WWW(url);
        yield return www;
        Texture2D texture = null;
        // On error nothing is cached, yet OnReqEnd still clears the waiters, so they must request
        // again to retry.
        if (!string.IsNullOrEmpty(www.error))
        {
            DebugConsole.Log(string.Format("[Remote Image]:{0},error:{1}", url,www.error));
        }
        else if ((texture = www.texture) != null)
        {
            string destPath = string.Format("{0}/img/{1}", AppPlatform.GetRuntimePackagePath(), imgName);
            // Saved at the path StartReqImg checks, so later requests load from disk.
            File.WriteAllBytes(destPath, www.bytes);
            textureDict.Add(imgName, texture);
        }
        www.Dispose();

        OnReqEnd(imgName);
    }

    private void OnReqEnd(string url)
    {
        Texture2D texture = null;
        textureDict.TryGetValue(url, out texture);
        // texture maybe null
        List<RemoteImage> list = reqDict[url];
        if (texture != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // 不等于null时才赋值，因为不等于null时是上次的图片，比当前空白要好，
                // 当一个界面里同批请求同一图片资源时，会造成没有加载时显示为空白，但有可能在别的界面已经加载后造成赋值
                // 实测FAQ界面里已经加载过，但新加载的不显示，而字典中有保存
                list[i].Image.texture = texture;
            }
        }
        list.Clear();
        if (workingReq.Contains(url))
        {
            workingReq.Remove(url);
        }
    }
}
