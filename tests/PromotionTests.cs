/*
 * Tests for the promotion cache and push objects. Each test starts a Play, moves game time on with
 * "wait" commands, then checks what the cache proxy wrote under the data path, what it holds in
 * memory and what the scene shows. WithSavedMainFrame writes a folder of served pictures and a
 * saved main frame JSON before start, so tests built on it run on that fallback data; the other
 * tests start with neither. Url and Saved give the picture addresses and the disk names the cache
 * is expected to use.
 */
using System;
using System.IO;
using System.Reflection;
using LitJson;
using UnityEngine;
using Xunit;

public class PromotionTests
{
	// A 1×1 PNG picture.
	static readonly byte[] picture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own fresh temporary folder
	/// of served pictures.
	/// </summary>
	string web = Directory.CreateTempSubdirectory().FullName;

	string Url(string name) { return "file://" + Path.Combine(web, name); }

	/// <summary>
	/// The disk path a cached picture is expected at: the lowercase hex MD5 of the URL's UTF-8
	/// bytes plus ".png", inside the data path's image folder.
	/// </summary>
	static string Saved(Play play, string url) { return Path.Combine(play.dataPath, "image", Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(url))) + ".png"); }

	// A main frame saved on an earlier run, whose pictures this machine serves from files, one icon missing.
	Play WithSavedMainFrame()
	{
		return new Play(beforeStart: () =>
		{
			foreach (string name in new[] { "icon1.png", "icon3.png", "icon4.png", "thumb1.png", "thumb2.png", "portrait1.png" }) File.WriteAllBytes(Path.Combine(web, name), picture);
			// WriteAllText does not create folders, so the image folder has to exist first.
			Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "image"));
			// Three recommended icons, the second with no file behind it, one editor icon, and two
			// interstitial entries that share one portrait thumbnail.
			File.WriteAllText(Path.Combine(Application.persistentDataPath, "image", "WebMainFrame.json"),
				"{\"recommendedApps\": {\"apps\": [{\"iconUrl\": \"" + Url("icon1.png") + "\"}, {\"iconUrl\": \"" + Url("icon2.png") + "\"}, {\"iconUrl\": \"" + Url("icon3.png") + "\"}]},"
				+ "\"editorApps\": {\"apps\": [{\"iconUrl\": \"" + Url("icon4.png") + "\"}]},"
				+ "\"interstitialApps\": {\"apps\": [{\"thumbnailUrl\": \"" + Url("thumb1.png") + "\", \"portraitThumbnailUrl\": \"" + Url("portrait1.png") + "\"},"
				+ "{\"thumbnailUrl\": \"" + Url("thumb2.png") + "\", \"portraitThumbnailUrl\": \"" + Url("portrait1.png") + "\"}]}}");
		});
	}

	[Fact]
	public void TheCacheFallsBackOnTheSavedMainFrameAndKeepsOnlyIconsInMemory()
	{
		Play play = WithSavedMainFrame();
		// Half a second of game time lets the cache read the saved frame and fetch its pictures.
		play.Do("wait 0.5");
		Baby2Cache cache = Proxy.getProxy<Baby2Cache>("push-cache");
		// The cache counts as complete even though icon2 never loads.
		Assert.True(cache.IsCacheComplete());
		foreach (string icon in new[] { "icon1.png", "icon3.png", "icon4.png" })
		{
			Assert.True(File.Exists(Saved(play, Url(icon))));
			// Width 1 matches the served picture, so the sprite was built from the fetched bytes.
			Assert.Equal(1, cache.GetSpriteFrame(Url(icon)).texture.width);
		}
		Assert.Null(cache.GetTextureFrame(Url("icon2.png")));
		foreach (string thumbnail in new[] { "thumb1.png", "thumb2.png" })
		{
			Assert.True(File.Exists(Saved(play, Url(thumbnail))));
			// Thumbnails are written to disk but not held in memory; only icons are.
			Assert.Null(cache.GetTextureFrame(Url(thumbnail)));
		}
		// The portrait thumbnail is served but never saved.
		Assert.False(File.Exists(Saved(play, Url("portrait1.png"))));
		// Both interstitial entries are listed although their textures are not in memory.
		Assert.Equal(2, cache.getInterstitialApps().Count);

		// read starts null and portrait starts true, so the asserts below pass only if each
		// callback ran: a null read throws on height, and an unrun callback leaves portrait true.
		Texture2D read = null;
		cache.readLocalTextureFromUrl(Url("thumb2.png"), (found, texture) => read = texture);
		bool portrait = true;
		cache.readLocalTextureFromUrl(Url("portrait1.png"), (found, texture) => portrait = found);
		play.Do("wait 0.1");
		Assert.Equal(1, read.height);
		Assert.False(portrait);

		// A file that is not JSON; the private download method is found by reflection with its
		// exact parameter types and has to report failure through its callback.
		File.WriteAllText(Path.Combine(web, "malformed.json"), "<html>");
		bool? loaded = null;
		typeof(Baby2Cache).GetMethod("DownLoadMainFrame", BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(string), typeof(Action<bool, JsonData>) })
			.Invoke(cache, new object[] { Url("malformed.json"), (Action<bool, JsonData>)((result, json) => loaded = result) });
		play.Do("wait 0.1");
		// loaded starts null and Assert.False fails on null, so this also proves the callback ran.
		Assert.False(loaded);
	}

	[Fact]
	public void WithNoMainFrameNothingIsLoaded()
	{
		// Without a saved main frame nothing is fetched, and GetFiles throws if the image folder
		// is missing, so the folder must still be created.
		Play play = new Play();
		play.Do("wait 0.5");
		Baby2Cache cache = Proxy.getProxy<Baby2Cache>("push-cache");
		Assert.Null(cache.GetMainFrame());
		Assert.Null(cache.getInterstitialApps());
		Assert.False(cache.IsCacheComplete());
		Assert.Empty(Directory.GetFiles(Path.Combine(play.dataPath, "image")));
	}

	[Fact]
	public void TheMoreGamesIconShowsTheCachedIconsInTurn()
	{
		Play play = WithSavedMainFrame();
		SpriteRenderer icon = GameObject.Find("promotion/moregame").GetComponent<SpriteRenderer>();
		Baby2Cache cache = Proxy.getProxy<Baby2Cache>("push-cache");
		// Checks fall at 4.2 s and then every 4 s: icon1, icon1, icon3, icon1; Assert.Same needs
		// the cached texture instance itself, not a copy.
		play.Do("wait 4.2");
		Assert.Same(cache.GetTextureFrame(Url("icon1.png")), icon.sprite.texture);
		play.Do("wait 4");
		Assert.Same(cache.GetTextureFrame(Url("icon1.png")), icon.sprite.texture);
		play.Do("wait 4");
		Assert.Same(cache.GetTextureFrame(Url("icon3.png")), icon.sprite.texture);
		play.Do("wait 4");
		Assert.Same(cache.GetTextureFrame(Url("icon1.png")), icon.sprite.texture);
	}

	[Fact]
	public void ThePromotionKeepsOneInstanceAndItsSceneReturnsOnce()
	{
		Play play = new Play();
		play.Do("wait 0.5");
		Baby2Push push = Proxy.getProxy<Baby2Push>("push-push");
		GameObject icon = GameObject.Find("promotion/moregame");
		// Entering the game and pausing goes back to Title, which has to keep the same push proxy
		// and promotion icon.
		play.Click("btn_memorymode");
		play.Do("wait 3");
		play.Click("common_root/common_pause");
		play.Do("wait 0.5");
		Assert.Equal("Title", Application.loadedLevelName);
		// The && push uses Unity's object-to-bool conversion, which is false for a destroyed
		// object, so the kept instance must also still be alive.
		Assert.True(push == Proxy.getProxy<Baby2Push>("push-push") && push);
		Assert.Same(icon, GameObject.Find("promotion/moregame"));
		// This log line shows a second cache instance was met and turned away.
		Assert.Contains("Baby2Cache had exist", play.Log);

		Baby2Push.LoadScene();
		play.Do("wait 0.1");
		Assert.Equal("Baby2Push", Application.loadedLevelName);
		Baby2Push.CloseScene();
		play.Do("wait 0.1");
		Assert.Equal("Title", Application.loadedLevelName);
		GameObject home = GameObject.Find("btn_home");
		// A second CloseScene while already on Title must not reload it, so btn_home stays the
		// same object.
		Baby2Push.CloseScene();
		play.Do("wait 0.1");
		Assert.Same(home, GameObject.Find("btn_home"));
	}
}
