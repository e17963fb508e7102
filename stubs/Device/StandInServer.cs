// Stand-in for the game's server and resource server (NetWorkMananger, RemoteImage): plain HTTP on
// 127.0.0.1. GET of a file below the folder returns it, any other GET is 404; POST, PUT and DELETE
// answer 200 with a JSON object: method, path (with query), body, and the X-AUTH-TOKEN, X-UID and
// X-CID request headers when sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

public static class StandInServer
{
    private static readonly string[] echoedHeaders = { "X-AUTH-TOKEN", "X-UID", "X-CID" };
    private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    private static readonly object gate = new object();
    private static HttpListener listener;
    private static Thread thread;

    public static void Start(string folder, int port)
    {
        lock (gate)
        {
            Stop();
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            HttpListener started = new HttpListener();
            started.Prefixes.Add("http://127.0.0.1:" + port + "/");
            started.Start();
            listener = started;
            thread = new Thread(() => Serve(started, root));
            thread.IsBackground = true;
            thread.Start();
        }
    }

    public static void Stop()
    {
        lock (gate)
        {
            if (listener == null)
            {
                return;
            }
            listener.Close();
            thread.Join(1000);
            listener = null;
            thread = null;
        }
    }

    private static void Serve(HttpListener served, string root)
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = served.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                Answer(context.Request, context.Response, root);
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("[StandInServer] " + e.Message);
                context.Response.Abort();
            }
        }
    }

    private static void Answer(HttpListenerRequest request, HttpListenerResponse response, string root)
    {
        byte[] bytes;
        string method = request.HttpMethod;
        if (method == "GET")
        {
            string path = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/')));
            if (!path.StartsWith(root, StringComparison.Ordinal) || !File.Exists(path))
            {
                response.StatusCode = 404;
                return;
            }
            bytes = File.ReadAllBytes(path);
        }
        else if (method == "POST" || method == "PUT" || method == "DELETE")
        {
            Dictionary<string, string> echo = new Dictionary<string, string>();
            echo["method"] = method;
            echo["path"] = request.Url.PathAndQuery;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                echo["body"] = reader.ReadToEnd();
            }
            foreach (string name in echoedHeaders)
            {
                if (request.Headers[name] != null)
                {
                    echo[name] = request.Headers[name];
                }
            }
            bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(echo, jsonOptions));
            response.ContentType = "application/json";
        }
        else
        {
            response.StatusCode = 405;
            return;
        }
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
    }
}
