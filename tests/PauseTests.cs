/*
 * Drives the pause flow from a game already in memory mode, made by Play.InGame or, in the last
 * test, by playing rounds to the score screen. Escape stops time and opens the pause view, and its
 * buttons resume, return to the title or restart. What the pause button and the Escape and
 * Backspace keys do depends on the platform named to Play.
 */
using UnityEngine;
using Xunit;

public class PauseTests
{
	[Fact]
	public void EscapeStopsTimeFadesTheMusicOutAndOpensTheViewAndEscapeAgainResumes()
	{
		Play play = Play.InGame();
		AudioSource music = GameObject.Find("backgroundObj").audio;
		play.Do("key Escape");
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(play.Find("common_root/common_view/com_goon"));
		play.Do("wait 0.1");
		// A tenth of a second in, the music is fading but still audible and still playing; after a
		// further second it has stopped.
		Assert.InRange(music.volume, 0.01f, 0.9f);
		Assert.True(music.isPlaying);
		float time = Time.time;
		play.Do("wait 1");
		Assert.False(music.isPlaying);
		// Time.time stands still while timeScale is 0, even across a one-second wait.
		Assert.Equal(time, Time.time);

		play.Do("key Escape");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(play.Find("common_root/common_view/com_goon"));
		Assert.True(music.isPlaying);
		// On resume the music restarts below full volume and must be back at 1 within 0.3 seconds.
		Assert.True(music.volume < 1);
		play.Do("wait 0.3");
		Assert.Equal(1, music.volume);
		Assert.True(Time.time > time);
	}

	[Theory]
	[InlineData("com_goon", "Game", true)]
	[InlineData("com_return", "Title", false)]
	[InlineData("com_restart", "Game", false)]
	public void ThePauseViewsButtons(string button, string level, bool goesOn)
	{
		Play play = Play.InGame();
		play.Do("key Escape");
		play.Do("wait 0.5");
		play.Click("common_root/common_view/" + button);
		play.Do("wait 0.5");
		Assert.Equal(level, Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.False(com_public.IsPause());
		Assert.Null(play.Find("common_root/common_view/com_main"));
		// Only com_goon returns to the running round, so only then is props/character still
		// present.
		Assert.Equal(goesOn, play.Find("props/character") != null);
	}

	[Theory]
	[InlineData("LinuxPlayer", "click", "Title")]
	[InlineData("Android", "key Escape", "Title")]
	[InlineData("WindowsEditor", "key Backspace", "Title")]
	[InlineData("LinuxPlayer", "key Backspace", "Game")]
	public void ThePauseButtonReturnsToTheTitle(string platform, string action, string level)
	{
		// Backspace leads to the title in the editor but leaves a LinuxPlayer game running, and
		// Escape does so on Android.
		Play play = Play.InGame(platform);
		if (action == "click") play.Click("common_root/common_pause");
		else play.Do(action);
		play.Do("wait 0.5");
		Assert.Equal(level, Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	// On Android the back key acts on the score screen as its return button, and Escape no longer pauses.
	[Fact]
	public void TheBackKeyLeavesTheScoreScreenForTheTitle()
	{
		Play play = new Play("Android");
		play.Game("btn_memorymode", 2);
		play.Do("wait 3");
		play.Do("key Escape");
		Assert.Null(play.Find("common_root/common_view/com_main"));
		play.Do("wait 0.5");
		Assert.Equal("Title", Application.loadedLevelName);
	}
}
