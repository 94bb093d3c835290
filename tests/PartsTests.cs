/*
 * Checks single parts of the game, each of them except the proxy test on a fresh Play, which
 * resets the engine host and the game's statics before the start runs. The parts are sound
 * playback, tweens, the bobbing icon, the input facade, the calls made only on Android, and the
 * proxy table. Each test advances game time with Play.Do("wait …") and then asserts on objects,
 * components or the printed log.
 */
using UnityEngine;
using Xunit;

public class PartsTests
{
	[Fact]
	public void ASoundPlaysFromResourcesForItsLengthAndAMissingOneGivesZero()
	{
		Play play = new Play();
		// A found clip gives its length, about 0.2 seconds to three decimals, and a common_sound
		// object to play it; a missing clip gives 0.
		Assert.Equal(0.2f, com_sound.common_PlaySound("U_074"), 3);
		Assert.NotNull(GameObject.Find("common_sound"));
		Assert.Equal(0, com_sound.common_PlaySound("U_000"));
		// Waiting 1.3 seconds runs well past the 0.2-second clip, and by then the common_sound
		// object must be gone.
		play.Do("wait 1.3");
		Assert.Null(GameObject.Find("common_sound"));
	}

	[Fact]
	public void TweensReachTheirTargetsAndRemoveThemselves()
	{
		Play play = new Play();
		GameObject go = new GameObject("tween");
		go.AddComponent<exSprite>();
		com_moveto.InitMoveTo(go, new Vector3(100, 50, 0), 0.5f);
		com_moveto.InitScaleTo(go, new Vector3(2, 2, 1), 0.5f);
		com_fadeto.InitFadetoColor(go, 0.5f, 0.2f, 1);
		GameObject snap = new GameObject("snap");
		snap.AddComponent<exSprite>();
		// A duration of 0 must apply the target at once: by the first wait the snap object already
		// has scale (2, 2, 1) and alpha 0.2.
		com_moveto.InitScaleTo(snap, new Vector3(2, 2, 1), 0);
		com_fadeto.InitFadetoColor(snap, 0, 0.2f, 1);
		play.Do("wait 0.2");
		Assert.Equal(new Vector3(2, 2, 1), snap.transform.localScale);
		Assert.Equal(0.2f, snap.GetComponent<exSprite>().color.a, 5);
		// Linear motion would give x = 40 after 0.2 of 0.5 seconds. The range 50 to 99 therefore
		// asks for a move that runs ahead of linear but has not yet arrived.
		Assert.InRange(go.transform.position.x, 50, 99);
		// Alpha fades from 1 toward 0.2, so any value between 0.21 and 0.9 shows the fade half
		// done.
		Assert.InRange(go.GetComponent<exSprite>().color.a, 0.21f, 0.9f);
		play.Do("wait 0.5");
		Assert.Equal(new Vector3(100, 50, 0), go.transform.position);
		Assert.Equal(new Vector3(2, 2, 1), go.transform.localScale);
		Assert.Equal(0.2f, go.GetComponent<exSprite>().color.a, 5);
		// Once done, both tween components must have removed themselves from the object.
		Assert.Null(go.GetComponent<com_moveto>());
		Assert.Null(go.GetComponent<com_fadeto>());
	}

	[Fact]
	public void TheMoreGamesIconBobsWithinItsBounds()
	{
		Play play = new Play();
		Transform icon = GameObject.Find("promotion/moregame").transform;
		float start = icon.localPosition.y, low = start, high = start;
		int turns = 0, direction = 1;
		// 120 frames of 0.034 seconds cover about 4.08 seconds. A frame whose y has not risen
		// counts as a fall, and because direction starts at 1, the first fall already counts as a
		// turn.
		for (int frame = 0; frame < 120; frame++)
		{
			float y = icon.localPosition.y;
			play.Do("wait 0.034");
			int now = icon.localPosition.y > y ? 1 : -1;
			if (now != direction) turns++;
			direction = now;
			low = System.Math.Min(low, icon.localPosition.y);
			high = System.Math.Max(high, icon.localPosition.y);
		}
		// Four turns, with the extremes 0.1 to 0.11 above and below the start, describe a bob of
		// fixed amplitude around the start height.
		Assert.Equal(4, turns);
		Assert.InRange(high - start, 0.1f, 0.11f);
		Assert.InRange(start - low, 0.1f, 0.11f);
	}

	[Fact]
	public void TheInputFacadeRefusesBeforeItsInitAndAnswersFromInputAfter()
	{
		Play play = new Play();
		// Escape is held from this frame on; before InitLORVEVIK_Input the facade answers false
		// and null and logs a demand to call it.
		Host.SetInput(Vector3.zero, false, KeyCode.Escape);
		Host.Step(0.03f);
		Assert.False(LORVEVIK_Input.GetKeyDown(KeyCode.Escape));
		Assert.Null(LORVEVIK_Input.InputString());
		Assert.Contains("must call the function: LORVEVIK_Input.InitLORVEVIK_Input()", play.Log);
		LORVEVIK_Input.InitLORVEVIK_Input();
		Assert.True(LORVEVIK_Input.GetKey(KeyCode.Escape));
		Assert.False(LORVEVIK_Input.GetKeyDown(KeyCode.Backspace));
		Assert.True(LORVEVIK_Input.AnyKey());
		// After init, an empty string, not null, stands for no typed text.
		Assert.Equal("", LORVEVIK_Input.InputString());
		// With no headset present, these calls answer 0 and false.
		Assert.Equal(0, ComWireSDK.StartComWire());
		Assert.False(ComWireSDK.DidHeadSetDetected());
		Assert.Equal(0, ComWireSDK.GetAvgDistortion());
	}

	[Theory]
	[InlineData("Android")]
	[InlineData("LinuxPlayer")]
	public void TheAndroidCallsAreMadeOnAndroidOnly(string platform)
	{
		Play play = new Play(platform);
		play.Do("wait 0.1");
		AndroidPlatform.OpenMarketForAppId("com.example.game", "bundle");
		Assert.False(ZenrenoUtils.isInstallationZenreno());
		bool android = platform == "Android";
		// Each Java call shows in the log as a "[java]" line, and on any other platform no such
		// line may appear at all.
		Assert.Equal(android, play.Log.Contains("[java] new com.talrito.registerlib.Pelrolia_ServiceConnect().ConnectionFromService(com.unity3d.player.UnityPlayer.currentActivity)"));
		Assert.Equal(android, play.Log.Contains("[java] com.unity3d.player.UnityPlayer.currentActivity.startActivity(new android.content.Intent(android.content.Intent.ACTION_VIEW, "
			+ "android.net.Uri.parse(new java.lang.String(\"market://details?id=com.example.game\"))))"));
		Assert.Equal(android, play.Log.Contains("[java] com.talrito.iwawautils.ZenrenoUtils.isInstallationZenreno(com.unity3d.player.UnityPlayer.currentActivity)"));
		Assert.Equal(android, play.Log.Contains("[java]"));
		// The orthographic size is half the screen height: 600 / 2 = 300 on Android and 768 / 2 =
		// 384 otherwise.
		Assert.Equal(android ? 800 : 1024, Screen.width);
		Assert.Equal(android ? 600 : 768, Screen.height);
		Assert.Equal(android ? 300 : 384, Camera.main.orthographicSize);
	}

	[Fact]
	public void TheProxyKeepsOneObjectAKey()
	{
		// No Play is made here, so the test clears the static table itself, both before and after.
		Proxy.clearProxy();
		Proxy.addProxy("a", "first");
		// A second add under the same key replaces the first object rather than keeping both.
		Proxy.addProxy("a", "second");
		Proxy.addProxy("b", "other");
		Assert.Equal("second", Proxy.getProxy<string>("a"));
		Proxy.removeProxy("a");
		Assert.Null(Proxy.getProxy<string>("a"));
		Assert.Equal("other", Proxy.getProxy<string>("b"));
		Proxy.clearProxy();
		Assert.Null(Proxy.getProxy<string>("b"));
	}
}
