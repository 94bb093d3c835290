/*
 * Tests of the title screen: the splash fade, the localized title, language codes, button
 * animations, pressing and releasing, quitting, and how touches depend on the game state. Each
 * test builds a Play, steps time and input, then checks the shown sprites, the loaded level or
 * Host's flags.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void TheSplashFadesOutOnTheFirstTitleOnly()
	{
		// The splash shows at 0.4 s, is about half faded at 0.75 s and is gone by 1.1 s; coming
		// back to Title from the game must not show it again.
		Play play = new Play();
		play.Do("wait 0.4");
		Assert.NotNull(play.Find("splash/splash"));
		play.Do("wait 0.35");
		Assert.InRange(GameObject.Find("splash/splash").GetComponent<exSprite>().color.a, 0.4f, 0.6f);
		play.Do("wait 0.35");
		Assert.Null(play.Find("splash/splash"));
		play.Click("btn_memorymode");
		play.Do("wait 3");
		play.Click("common_root/common_pause");
		play.Do("wait 0.1");
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Null(play.Find("splash/splash"));
	}

	[Theory]
	[InlineData("Spanish", "title/es")]
	[InlineData("French", "title/en")]
	public void TheTitleIsInSpanishOrElseInEnglish(string language, string shown)
	{
		// This Play takes a platform name and a system language; exactly one title child is shown,
		// and French gets the English one.
		Play play = new Play("LinuxPlayer", language);
		play.Do("wait 0.1");
		Assert.Equal(new[] { shown }, play.Show().ConvertAll(s => s.path).FindAll(p => p.StartsWith("title/")));
	}

	[Fact]
	public void EachLanguageHasItsCode()
	{
		// One code for each SystemLanguage value, in the ascending numeric order GetValues
		// returns; "zh" and "en" each appear twice, so two languages share each of them.
		string[] codes = { "af", "ar", "eu", "be", "bg", "ca", "zh", "cs", "da", "nl", "en", "et", "fo", "fi", "fr", "de", "el", "he", "hu", "is", "id",
			"it", "ja", "ko", "lv", "lt", "nn", "pl", "pt", "ro", "ru", "sr", "sk", "sl", "es", "sv", "th", "tr", "uk", "vi", "zh", "en" };
		// The Play is built only for its setup; GetLanguage follows Host.Language on each call.
		new Play();
		List<string> given = new List<string>();
		foreach (SystemLanguage language in System.Enum.GetValues<SystemLanguage>())
		{
			Host.Language = language;
			given.Add(UtilInfo.GetLanguage());
		}
		Assert.Equal(codes, given);
	}

	[Fact]
	public void TheHomeButtonsAnimationStartsTheModeButtonsOneAfterTheOther()
	{
		Play play = new Play();
		Animation memory = GameObject.Find("btn_memorymode").animation, logic = GameObject.Find("btn_logicmode").animation;
		// The memory button starts between 0.4 and 0.6 s, the logic button between 0.6 and 1.1 s.
		play.Do("wait 0.4");
		Assert.False(memory.isPlaying);
		play.Do("wait 0.2");
		Assert.True(memory.isPlaying);
		Assert.False(logic.isPlaying);
		play.Do("wait 0.5");
		Assert.True(logic.isPlaying);
	}

	[Fact]
	public void TheMemoryModeButtonLoadsTheGameOnceItsSoundEndsWithTouchOffMeanwhile()
	{
		Play play = new Play();
		// Mode is preset to logic so the first click must change it; the logic click right after
		// is ignored, and the level loads only after a short wait.
		GameManage.mode = GameManage.gameMode.logic;
		play.Do("wait 0.5");
		play.Click("btn_memorymode");
		Assert.Equal(GameManage.gameMode.memory, GameManage.mode);
		play.Click("btn_logicmode");
		Assert.Equal(GameManage.gameMode.memory, GameManage.mode);
		Assert.Equal("Title", Application.loadedLevelName);
		play.Do("wait 0.2");
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void TheHomeButtonQuits()
	{
		Play play = new Play();
		play.Do("wait 0.5");
		play.Click("btn_home");
		play.Do("wait 0.1");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void AButtonShowsItsPressedImageWhileHeldOnItAndClicksOnlyWhenReleasedOnIt()
	{
		Play play = new Play();
		play.Do("wait 0.5");
		// on lies on the memory-mode button and off lies away from it; Hold sets the pointer and
		// moves time on by 0.03 s.
		Vector3 on = new Vector3(312, 234, 0), off = new Vector3(512, 500, 0);
		void Hold(Vector3 at, bool pressed)
		{
			Host.SetInput(at, pressed);
			Host.Step(0.03f);
		}
		Hold(on, true);
		Assert.Equal("btn_memorymode_1", play.Find("btn_memorymode").element);
		Hold(off, true);
		Assert.Equal("btn_memorymode_0", play.Find("btn_memorymode").element);
		Hold(off, false);
		// A press that starts off the button and is released on it does not click, while sliding a
		// held press back onto it shows the pressed image again and clicks on release.
		play.Do("drag 512 500 312 234");
		play.Do("wait 0.5");
		Assert.Equal("Title", Application.loadedLevelName);

		Hold(on, true);
		Hold(off, true);
		Hold(on, true);
		Assert.Equal("btn_memorymode_1", play.Find("btn_memorymode").element);
		Hold(on, false);
		play.Do("wait 0.5");
		Assert.Equal("Game", Application.loadedLevelName);
	}

	// A button of the running game, of the pause view and of the title, each in a state it does not answer in, then the title's in one it does.
	[Fact]
	public void EachTouchModeAnswersOnlyInItsGameStates()
	{
		// Escape and the pause button leave the game on its pause view; com_goon is ignored while
		// the state is GameRunning, and com_return works in GamePauseing.
		Play play = Play.InGame();
		play.Do("key Escape");
		play.Click("common_root/common_pause");
		play.Do("wait 0.5");
		Assert.Equal("Game", Application.loadedLevelName);
		LORVEVIK_TouchUpdate.setGameState(LORVEVIK_GameState.GameRunning);
		play.Click("common_root/common_view/com_goon");
		play.Do("wait 0.5");
		Assert.NotNull(play.Find("common_root/common_view/com_goon"));
		LORVEVIK_TouchUpdate.setGameState(LORVEVIK_GameState.GamePauseing);
		play.Click("common_root/common_view/com_return");
		play.Do("wait 0.5");
		Assert.Equal("Title", Application.loadedLevelName);

		// The title's home button does nothing in GameNothing and quits in GamePauseing.
		LORVEVIK_TouchUpdate.setGameState(LORVEVIK_GameState.GameNothing);
		play.Click("btn_home");
		play.Do("wait 0.1");
		Assert.False(Host.QuitRequested);
		LORVEVIK_TouchUpdate.setGameState(LORVEVIK_GameState.GamePauseing);
		play.Click("btn_home");
		play.Do("wait 0.1");
		Assert.True(Host.QuitRequested);
	}
}
