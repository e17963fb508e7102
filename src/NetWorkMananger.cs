/*
 * Holds the client's HTTP settings and calls: the server base address, auth headers restored from
 * and saved to PlayerPrefs, and device facts such as platform, resolution and network type. The
 * string-method SendHttpRequest builds a URL with JointHttpUrl and sends it through
 * UnityWebClientSingleton. Each reply goes through OnHttpResponse to the Lua function
 * NetWork.OnHttpSuccees or NetWork.OnHttpFail, keyed by the API route. JointHttpUrl records
 * parameterless GET/DELETE APIs in noneParamsGetAPIList so that OnHttpResponse can recover the
 * route from the URL. Most other members are thin getters and setters over PlayerPrefs keys.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using LitJson;
using UnityEngine.Networking;
using System.Text;

public class NetWorkMananger : TSingleton<NetWorkMananger> {
    private string httpHost;

    private List<string> noneParamsGetAPIList;

    [DllImport("__Internal")]
    private static extern string GetoOnlyIdentifier();

    NetWorkMananger()
    {
        // The callback is process-wide, so it applies to every System.Net TLS connection, not only
        // to this class's requests. It accepts a certificate only when there are no SSL policy
        // errors.
        System.Net.ServicePointManager.ServerCertificateValidationCallback = TrustCertificate;

        noneParamsGetAPIList = new List<string>();
        // An empty host from config becomes "/" after SetHttpHost, so URLs then start with "/"
        // followed by the API path.
        string host = Global.ServerConfig.GetString("Server", "host", string.Empty);
        SetHttpHost(host);

        // Runs after the host is set, so headers saved by SetToken, SetUID and SetCID in an
        // earlier session are back on the client before this class sends any request.
        InitHeaders();
    }

    // Remote Server Access Section
    static System.Net.Security.RemoteCertificateValidationCallback kb;          //证书校验回调
    private static bool TrustCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate x509Certificate, System.Security.Cryptography.X509Certificates.X509Chain x509Chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
        return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
    }

    private void InitHeaders()
    {
        // Each row pairs a PlayerPrefs key with the header it feeds. Empty or missing values add
        // no header.
        string[,] saved = { { "Token", "X-AUTH-TOKEN" }, { "UID", "X-UID" }, { "CID", "X-CID" } };
        for (int i = 0; i < saved.GetLength(0); i++)
        {
            string value = PlayerPrefs.GetString(saved[i, 0]);
            if (!string.IsNullOrEmpty(value))
            {
                UnityWebClientSingleton.Instance.SetHeader(saved[i, 1], value);
            }
        }
    }

    public bool NetWorkAvailable()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

    public string GetClientVersion()
    {
        return Application.version;
    }
    public string GetChannelID() {
        return DataStatistical.GetChannelID();
    }
    public string GetMachineID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public string GetPlatform()
    {
        // Gives the RuntimePlatform name, such as "Android". Only IPhonePlayer is renamed, to
        // "ios".
        string platform = Enum.GetName(typeof(RuntimePlatform), Application.platform);
        if (platform == "IPhonePlayer")
        {
            platform = "ios";
        }
        return platform;
    }
    

    public void SetToken(string token)
    {
        // Saved under "Token" so that InitHeaders can restore X-AUTH-TOKEN on the next launch.
        // HasToken reads the same key.
        PlayerPrefs.SetString("Token", token);
        PlayerPrefs.Save();

        UnityWebClientSingleton.Instance.SetHeader("X-AUTH-TOKEN", token);
    }

    public void DeletePlayerPrefs(string str) {
        PlayerPrefs.DeleteKey(str);
    }

    public bool HasToken()
    {
        string token = PlayerPrefs.GetString("Token");
        return !string.IsNullOrEmpty(token);
    }

    public void SetUID(string uid)
    {
        PlayerPrefs.SetString("UID", uid);
        PlayerPrefs.Save();

        UnityWebClientSingleton.Instance.SetHeader("X-UID", uid);
    }

    /// <summary>
    /// Reads whatever key is passed, not a fixed "UID" key.
    /// </summary>
    public string GetUID(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public void SetCID(string cid)
    {
        PlayerPrefs.SetString("CID", cid);
        PlayerPrefs.Save();

        UnityWebClientSingleton.Instance.SetHeader("X-CID", cid);
    }

    public string GetCID(string key) {
        return PlayerPrefs.GetString(key);
    }

    public void SetGender(int type) {
        PlayerPrefs.SetInt("Gender", type);
        PlayerPrefs.Save();
    }

    public int GetGender() {
        return PlayerPrefs.GetInt("Gender");
    }

    public void SetMobile(string phone) {
        PlayerPrefs.SetString("Mobile", phone);
        PlayerPrefs.Save();
    }

    public string GetMobile() {
        return PlayerPrefs.GetString("Mobile");
    }

    public void SetBirth(string birth) {
        PlayerPrefs.SetString("Birthday", birth);
        PlayerPrefs.Save();
    }

    public string GetBirth() {
        return PlayerPrefs.GetString("Birthday");
    }

    /// <summary>
    /// Writes under the caller's key, but GetSelectCourse reads only "BookCourse", so the two meet
    /// only when type is "BookCourse".
    /// </summary>
    public void SetSelectCourse(string type, string data) {
        PlayerPrefs.SetString(type, data);
        PlayerPrefs.Save();
    }

    public string GetSelectCourse()
    {
        return PlayerPrefs.GetString("BookCourse");
    }

    /// <summary>
    /// GetLastSelectCourse reads only "lastCourse", so it sees this value only when type is
    /// "lastCourse".
    /// </summary>
    public void SetLastSelectCourse(string type, string data)
    {
        PlayerPrefs.SetString(type, data);
        PlayerPrefs.Save();
    }

    public string GetLastSelectCourse() {
        return PlayerPrefs.GetString("lastCourse");
    }

    public void SetNickName(string name)
    {
        PlayerPrefs.SetString("NICKNAME", name);
        PlayerPrefs.Save();
    }

    public string GetNickName()
    {
        return PlayerPrefs.GetString("NICKNAME");
    }

    public void SetHttpHost(string host) {
        httpHost = host;
        if (!httpHost.EndsWith("/"))
        {
            httpHost += "/";
        }
    }

    public void SetBreakTime(int time) {
        PlayerPrefs.SetInt("BreakTime", time);
        PlayerPrefs.Save();
    }

    public int GetBreakTime() {
        return PlayerPrefs.GetInt("BreakTime");
    }

    public void SetRestIntervals(int time) {
        PlayerPrefs.SetInt("RestIntervals", time);
        PlayerPrefs.Save();
    }

    public int GetRestIntervals() {
        return PlayerPrefs.GetInt("RestIntervals");
    }

    public void SendHttpRequest(string api, string method, string body) {
        Debug.Log(string.Format("request server\tapi:{0}\tmethod:{1}\tbody{2}", api, method, body));
        // When the body is not a JSON object, the cast yields null and the URL gets no parameters.
        // POST and PUT send the raw body to host plus API.
        Dictionary<string, object> bodyDict = LitJson.MiniJSONS.Deserialize(body) as Dictionary<string, object>;
        string url = JointHttpUrl(api, method, bodyDict);

        Debug.Log(string.Format("url:{0}", url));
        if (method == "GET")
        {
            UnityWebClientSingleton.Instance.Get(url, OnHttpResponse);
        }
        else if (method == "DELETE")
        {
            UnityWebClientSingleton.Instance.Delete(url, OnHttpResponse);
        }
        else if (method == "POST")
        {
            UnityWebClientSingleton.Instance.Post(url, body, OnHttpResponse);
        }
        else if (method == "PUT")
        {
            UnityWebClientSingleton.Instance.Put(url, body, OnHttpResponse);
        }
        else
        {
            // An unknown method sends nothing, and no Lua callback runs.
            Debug.Log(string.Format("can not find request method:{0}", method));
        }
    }

    /// <summary>
    /// Bypasses the Lua routing. It always POSTs to host plus API and reports straight to the given
    /// delegates, either of which may be null.
    /// </summary>
    [NoToLua]
    public void SendHttpRequest(string api,string body,Action<string> onRes=null,Action onFail = null) {
        string url = httpHost + api;
        UnityWebClientSingleton.Instance.Post(url, body,(UnityWebRequest req)=> {
            long code = req.responseCode;
            if (code >= 200 && code < 300)
            {
                string resContent = req.downloadHandler.text;
                if (onRes != null)
                {
                    onRes(resContent);
                }
            }
            else
            {
                if (onFail != null)
                {
                    onFail();
                }
            }
        });
    }

    private void OnHttpResponse(UnityWebRequest req)
    {
        long code = req.responseCode;
        string url = req.url;
        url = url.Replace(httpHost, string.Empty);

        if (req.method == "GET" || req.method == "DELETE")
        {
            // APIs sent with parameters end in an extra segment, which is cut off here, so
            // "user/42" and "user/?a=1&" both become "user". A single value is escaped in
            // JointHttpUrl, so it holds no '/'.
            if (!noneParamsGetAPIList.Contains(url))
            {
                int index = url.LastIndexOf('/');
                if (index >= 0)
                {
                    url = url.Substring(0, index);
                }
            }
        }

        if (code >= 200 && code < 300)
        {
            string resContent = req.downloadHandler.text;
            // Lua receives the route and body text on success, or the route and status code
            // otherwise, so any status outside 200–299 counts as failure.
            LuaFunction callback = LuaClient.GetMainState().GetFunction("NetWork.OnHttpSuccees",true);
            callback.Call(url, resContent);
        }
        else
        {
            LuaFunction callback = LuaClient.GetMainState().GetFunction("NetWork.OnHttpFail", true);
            callback.Call(url, (int)code);
        }
    }

    /// <summary>
    /// For GET/DELETE, a single parameter becomes a path segment: "user" with {"id":"42"} gives
    /// "user/42". Several become "user/?a=1&amp;b=2&amp;", where non-string values are skipped and
    /// values are escaped.
    /// </summary>
    public string JointHttpUrl(string api, string method, Dictionary<string, object> bodyDict)
    {
        // Starts from httpHost, which SetHttpHost ends with '/', so api is appended without a
        // separator.
        StringBuilder urlStrBuilder = new StringBuilder(httpHost);
        urlStrBuilder.AppendFormat("{0}", api);
        if (method == "GET" || method == "DELETE")
        {
            if (bodyDict != null && bodyDict.Count > 0)
            {
                urlStrBuilder.Append("/");
                Dictionary<string, object>.Enumerator it = bodyDict.GetEnumerator();
                if (bodyDict.Count == 1)
                {
                    while (it.MoveNext())
                    {
                        // Convert.ToString lets a number or bool become the segment, unlike the
                        // multi-parameter branch.
                        urlStrBuilder.Append(Uri.EscapeDataString(Convert.ToString(it.Current.Value)));
                    }
                }
                else
                {
                    urlStrBuilder.Append('?');
                    while (it.MoveNext())
                    {
                        if (!(it.Current.Value is string))
                            continue;

                        urlStrBuilder.AppendFormat("{0}={1}&", it.Current.Key, Uri.EscapeDataString(it.Current.Value.ToString()));
                    }
                }
            }
            else
            {
                // Records parameterless APIs so OnHttpResponse can tell them apart from ones ending
                // in a value segment.
                if (!noneParamsGetAPIList.Contains(api))
                {
                    // Registered at send time, before the reply reaches OnHttpResponse.
                    noneParamsGetAPIList.Add(api);
                }
            }
        }

        return urlStrBuilder.ToString();
    }

	/// <summary>
	/// 获取唯一标识符
	/// </summary>
	/// <returns>The identifier number.</returns>
    public static string GetIdentifierNum()
    {
        // Resolved from natively linked plugin code through "__Internal", as Unity does for iOS
        // builds.
        return GetoOnlyIdentifier();
    }

	/// <summary>
	/// 获取操作系统名称
	/// </summary>
	/// <returns>The operating system.</returns>
    public string GetOperatingSystem()
    {
        return SystemInfo.operatingSystem;
    }

	/// <summary>
	/// 获取屏幕分辨率
	/// </summary>
	/// <returns>The resolution.</returns>
    public string GetResolution()
    {
        // Formatted as width*height in pixels, for example "1080*1920".
        return Screen.width + "*" + Screen.height;
    }

	/// <summary>
	/// 获取网络类型
	/// </summary>
	/// <returns>The internet.</returns>
    public string GetInternet()
    {
        // LAN reachability is reported as WIFI and carrier data as cellular. Anything else,
        // including no connection, gives NOT NETWORKS.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return "WIFI";
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return "CELLULAR NETWORKS";
        }
        else
        {
            return "NOT NETWORKS";
        }
    }

	/// <summary>
	/// 获取机型类型
	/// </summary>
	/// <returns>The models type.</returns>
    public string GetModelsType()
    {
        // The diagonal in inches is the pixel diagonal over dpi. At 1080x1920 and 440 dpi it is
        // about 2203/440 = 5.0, so the result is phone. At 1536x2048 and 264 dpi it is 2560/264,
        // about 9.7, so the result is pad. When Screen.dpi is 0 because it is unknown, the
        // division gives infinity and the result is pad.
        float inch = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
        if (inch >= 7)
        {
            //平板
            Debug.Log("安卓平板");
            return "pad";
        }
        Debug.Log("安卓手机");
        return "phone";
    }

    public string GetDeviceModel() {
        return SystemInfo.deviceModel;
    }
}
