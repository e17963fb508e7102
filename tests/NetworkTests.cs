using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NetworkTests : IDisposable
{
	private static NetWorkMananger Net
	{
		get { return NetWorkMananger.Instance; }
	}

	private static string Serve(bool lua)
	{
		string folder = Scene.LoadMain(lua);
		StandInServer.Start(folder, 8765);
		return folder;
	}

	public void Dispose()
	{
		StandInServer.Stop();
	}

	private static string Logged(string start)
	{
		return Scene.Log.Find(line => line.StartsWith(start));
	}

	private static byte[] Png(int width)
	{
		return new Texture2D(width, 2).EncodeToPNG();
	}

	private static RemoteImage Image(string name)
	{
		RemoteImage img = new GameObject("Remote").AddComponent<RemoteImage>();
		img.SetImgName(name);
		return img;
	}

	[Fact]
	public void RequestsAnswerInLuaUnderTheirKeys()
	{
		string folder = Serve(true);
		Directory.CreateDirectory(folder + "/course");
		File.WriteAllText(folder + "/course/42", "one");
		File.WriteAllText(folder + "/course/list", "all");
		// The id value ends up in the path, course/42, which is answered by the file written
		// above.
		Net.SendHttpRequest("course", "GET", "{\"id\":\"42\"}");
		Net.SendHttpRequest("course/list", "GET", "[\"not an object\"]");
		// Only the string fields become query pairs, each ending in &; n is left out, and with no
		// file there the server answers 404.
		Net.SendHttpRequest("course", "GET", "{\"a\":\"1\",\"n\":2,\"b\":\"x\"}");
		Net.SendHttpRequest("course", "DELETE", "{\"id\":\"9\"}");
		Net.SendHttpRequest("user", "POST", "{\"id\":1}");
		Net.SendHttpRequest("user", "PUT", "{\"id\":2}");
		Net.SendHttpRequest("user", "PATCH", "{}");
		Host.Frames(2);
		Assert.Contains("NetWork.OnHttpSuccees\tcourse\tone", Scene.Log);
		Assert.Contains("NetWork.OnHttpSuccees\tcourse/list\tall", Scene.Log);
		Assert.Contains("url:http://127.0.0.1:8765/course/?a=1&b=x&", Scene.Log);
		Assert.Contains("NetWork.OnHttpFail\tcourse\t404", Scene.Log);
		Assert.NotNull(Logged("NetWork.OnHttpSuccees\tcourse\t{\"method\":\"DELETE\",\"path\":\"/course/9\""));
		// POST and PUT bodies reach the server as the raw JSON text and are echoed back as a
		// string.
		Assert.Contains("\"method\":\"POST\",\"path\":\"/user\",\"body\":\"{\\\"id\\\":1}\"", Logged("NetWork.OnHttpSuccees\tuser\t{\"method\":\"POST\""));
		Assert.Contains("\"body\":\"{\\\"id\\\":2}\"", Logged("NetWork.OnHttpSuccees\tuser\t{\"method\":\"PUT\""));
		Assert.Contains("can not find request method:PATCH", Scene.Log);
	}

	private static Dictionary<string, object> Login(Action failed)
	{
		string text = null;
		Net.SendHttpRequest("login", "{}", s => text = s, failed);
		Host.Frames(2);
		// On failure, text stays null, and the test expects Deserialize to give null in that case.
		return (Dictionary<string, object>)MiniJSONS.Deserialize(text);
	}

	[Fact]
	public void SavedHeadersSentAfterRestartUntilDeleted()
	{
		string folder = Serve(false);
		bool failed = false;
		Net.SetToken("t1");
		Net.SetUID("u1");
		Net.SetCID("c1");
		// The values set before the start go out as the X-AUTH-TOKEN, X-UID and X-CID headers.
		Scene.Start(folder);
		Dictionary<string, object> echo = Login(() => failed = true);
		Assert.Equal("/login", echo["path"]);
		Assert.Equal("t1", echo["X-AUTH-TOKEN"]);
		Assert.Equal("u1", echo["X-UID"]);
		Assert.Equal("c1", echo["X-CID"]);
		Net.DeletePlayerPrefs("Token");
		Host.Quit();
		Scene.Start(folder);
		// The deleted Token pref stays gone after a quit and restart, so no token header is sent.
		Assert.False(Net.HasToken());
		Assert.False(Login(() => failed = true).ContainsKey("X-AUTH-TOKEN"));
		StandInServer.Stop();
		Assert.Null(Login(() => failed = true));
		Assert.True(failed);
	}

	[Fact]
	public void ModelsTypeFromScreenSize()
	{
		Scene.LoadMain();
		Assert.Equal("pad", Net.GetModelsType());
		// The default screen counts as pad; a 360 by 540 screen reads as 360*540 and phone.
		Host.SetScreen(new Texture2D(360, 540));
		Assert.Equal("360*540", Net.GetResolution());
		Assert.Equal("phone", Net.GetModelsType());
	}

	[Fact]
	public void RemoteImagesDownloadShareAndCache()
	{
		string folder = Serve(false);
		Directory.CreateDirectory(folder + "/res");
		File.WriteAllBytes(folder + "/res/a.png", Png(3));
		File.WriteAllBytes(folder + "/res/b.png", Png(4));
		RemoteImage a = Image("a.png");
		RemoteImage b = Image("a.png");
		Host.Frames(2);
		Texture t = a.Image.texture;
		Assert.Equal(3, t.width);
		Assert.Same(t, b.Image.texture);
		// A third image made after the load gets the cached texture without another frame.
		Assert.Same(t, Image("a.png").Image.texture);
		Assert.Equal(Png(3), File.ReadAllBytes(AppPlatform.GetRuntimePackagePath() + "/img/a.png"));

		a.SetImgName("gone.png");
		Host.Frames(2);
		// A failed download keeps the old texture and logs the URL with the error.
		Assert.Same(t, a.Image.texture);
		Assert.NotNull(Logged("[Remote Image]:http://127.0.0.1:8765/res/gone.png,error:"));
		b.Image.texture = null;
		b.Refresh();
		Assert.Same(t, b.Image.texture);

		File.WriteAllBytes(AppPlatform.GetRuntimePackagePath() + "/img/disk.png", Png(5));
		Assert.Equal(5, Image("disk.png").Image.texture.width);
		// a new name while the old one still downloads: the old load does not overwrite it
		File.WriteAllBytes(folder + "/res/slow.png", Png(6));
		RemoteImage e = Image("slow.png");
		e.SetImgName("disk.png");
		Host.Frames(2);
		Assert.Equal(5, e.Image.texture.width);

		RemoteImage d = Image("b.png");
		// Loading the scene before b.png arrives leaves d without a texture, though a later image
		// still loads it.
		SceneManager.LoadSceneAsync("main", LoadSceneMode.Single);
		Host.Frames(2);
		Assert.Null(d.Image.texture);
		Assert.Equal(4, Image("b.png").Image.texture.width);
	}

	[Fact]
	public void CookiesParseOverwriteAndMergePerHost()
	{
		Cookie c = new Cookie("a=1;b=2");
		c.Set("a=3;c=x=y");
		// Set overwrites a, adds c and keeps x=y whole; ToString ends every pair with a semicolon.
		Assert.Equal("a=3;b=2;c=x=y;", c.ToString());
		Assert.Equal(c, new Cookie(c.ToString()));
		CookieContainer jar = new CookieContainer();
		jar.Set("http://127.0.0.1:8765/a", "s=1");
		jar["https://127.0.0.1/b"] = new Cookie("s=2;t=3");
		Assert.Equal("s=2;t=3;", jar.Get("http://127.0.0.1/").ToString());
		Assert.False(jar.Contains("http://localhost/"));
		Assert.Throws<KeyNotFoundException>(() => jar.Get("http://localhost/"));
	}
}
