/*
 * Get, Delete, Post and Put each build a UnityWebRequest and pass it to Send, which copies the
 * stored headers onto it and starts a coroutine that waits for the request and hands it to the
 * callback. Post and Put send the body as UTF-8 JSON. Headers stay in the singleton across calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

/// <summary>
/// Sends the game's HTTP requests as coroutines on Global.TaskManager, with JSON bodies and the
/// headers set so far.
/// </summary>
public class UnityWebClientSingleton : TSingleton<UnityWebClientSingleton>
{
    /// <summary>
    /// Shared by all requests; setting a name again replaces its value.
    /// </summary>
    private Dictionary<string, string> headers = new Dictionary<string, string>();

    private UnityWebClientSingleton()
    {
    }

    /// <summary>
    /// Sent with every later request.
    /// </summary>
    public void SetHeader(string name, string value)
    {
        headers[name] = value;
    }

    public void Get(string url, Action<UnityWebRequest> cb)
    {
        Send(UnityWebRequest.Get(url), cb);
    }

    public void Delete(string url, Action<UnityWebRequest> cb)
    {
        UnityWebRequest req = UnityWebRequest.Delete(url);
        // UnityWebRequest.Delete makes a request with no download handler, so without this cb
        // could not read the response body.
        req.downloadHandler = new DownloadHandlerBuffer();
        Send(req, cb);
    }

    public void Post(string url, string body, Action<UnityWebRequest> cb)
    {
        Send(JsonRequest(url, "POST", body), cb);
    }

    public void Put(string url, string body, Action<UnityWebRequest> cb)
    {
        Send(JsonRequest(url, "PUT", body), cb);
    }

    private UnityWebRequest JsonRequest(string url, string method, string body)
    {
        UnityWebRequest req = new UnityWebRequest(url, method);
        req.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body));
        req.downloadHandler = new DownloadHandlerBuffer();
        // Send applies the stored headers after this, so a stored Content-Type takes the place of
        // this one.
        req.SetRequestHeader("Content-Type", "application/json");
        return req;
    }

    private void Send(UnityWebRequest req, Action<UnityWebRequest> cb)
    {
        foreach (KeyValuePair<string, string> header in headers)
        {
            req.SetRequestHeader(header.Key, header.Value);
        }
        // TaskManager lives on a DontDestroyOnLoad object, so a request still running carries on
        // through scene loads.
        Global.TaskManager.StartCoroutine(SendRequest(req, cb));
    }

    /// <summary>
    /// cb gets the request when it ends, failed or not.
    /// </summary>
    private IEnumerator SendRequest(UnityWebRequest req, Action<UnityWebRequest> cb)
    {
        yield return req.SendWebRequest();
        cb(req);
    }
}
