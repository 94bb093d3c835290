/*
 * Tests of the game rounds driven through Play: the intro order, how the box turns each round and
 * how answers are judged, logic mode's one long turn, and the score screen after ten rounds. Spins
 * gives the current round's turns in degrees and RightAnswers the frame numbers that count as
 * right, as the asserts use them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RoundTests
{
	[Fact]
	public void TheIntroRevealsTheSceneInOrderThenThePauseButtonAndTheFirstRound()
	{
		Play play = new Play();
		play.Do("wait 0.5");
		play.Click("btn_memorymode");
		play.Do("wait 0.3");
		List<string> order = new List<string>();
		// Sixty steps of 0.034 s cover about two seconds; each path is recorded the first time it
		// is shown, and the face is left out of the order.
		for (int frame = 0; frame < 60; frame++)
		{
			foreach (Play.Seen s in play.Show())
			{
				if (!order.Contains(s.path) && s.path != "face") order.Add(s.path);
			}
			play.Do("wait 0.034");
		}
		Assert.Equal(new[] { "backgroundObj/ground", "backgroundObj/hills/hill1", "backgroundObj/hills/hill2", "backgroundObj/trees/tree1", "backgroundObj/trees/tree2",
			"backgroundObj/rainbow", "backgroundObj/clouds/cloud1", "backgroundObj/clouds/cloud2", "backgroundObj/clouds/cloud3", "scoreBar", "props/box", "boxCoverAnim",
			"props/character", "common_root/common_pause" }, order);
		Assert.True(GameObject.Find("backgroundObj/clouds/cloud1").animation.isPlaying);
		// cloud3 has no Animation component, so the property is null and converts to false.
		Assert.False(GameObject.Find("backgroundObj/clouds/cloud3").animation);
		play.Do("wait 1.5");
		// The cover stays on its first frame for another 1.5 s and has moved on 0.7 s later.
		Assert.Equal("boxCover_0", play.Find("boxCoverAnim").element);
		play.Do("wait 0.7");
		Assert.NotEqual("boxCover_0", play.Find("boxCoverAnim").element);
	}

	[Fact]
	public void ARoundTurnsTheBoxInQuarterTurnsAndOnlyARightAnswerKeepsTheHappyFace()
	{
		Play play = new Play();
		play.Do("wait 0.5");
		play.Click("btn_memorymode");
		play.Do("wait 0.5");
		// Every memory-mode turn is a quarter turn in either direction.
		foreach (int spin in play.Spins()) Assert.Equal(90, System.Math.Abs(spin));
		int right = Assert.Single(play.RightAnswers());

		// right % 4 + 1 picks the next frame and wraps 4 to 1 (2 gives 3, 4 gives 1), so the drag
		// always ends on another frame.
		play.Do("drag " + play.Find("frames/frame" + right).at + " " + play.Find("frames/frame" + (right % 4 + 1)).at);
		play.Do("wait 1");
		Assert.Null(play.Find("boxCoverAnim"));
		Assert.Equal("square_0", play.Find("frames/frame" + right).element);

		// A right click shows face_1; in the next round a wrong frame, again the one after the
		// right one, adds face_0, and both faces stay shown in that order.
		play.Click("frames/frame" + right);
		play.Do("wait 2");
		Assert.Equal("face_1", play.Find("face(Clone)").element);
		// Called only to move on to the next round; its result is not needed.
		play.Spins();
		play.Click("frames/frame" + (play.RightAnswers()[0] % 4 + 1));
		play.Do("wait 2");
		Assert.Equal(new[] { "face_1", "face_0" }, play.Show().FindAll(s => s.path == "face(Clone)").ConvertAll(s => s.element));
	}

	[Fact]
	public void TheLogicModeButtonLoadsTheColouredBoxThatTurnsOnceAndFacesSidewaysFirst()
	{
		Play play = new Play();
		// Mode is preset to memory so the assert below proves the button switched it.
		GameManage.mode = GameManage.gameMode.memory;
		play.Do("wait 0.5");
		play.Click("btn_logicmode");
		Assert.Equal(GameManage.gameMode.logic, GameManage.mode);
		play.Do("wait 2");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal("colorBoxCover_0", play.Find("boxCoverAnim").element);
		Assert.Equal("colorBoxCover_5", GameObject.Find("props/boxCover").GetComponent<exSprite>().GetCurrentElement().name);
		for (int round = 0; round < 3; round++)
		{
			List<int> spins = play.Spins();
			Assert.Single(spins);
			// Turns are negative, 720 to 1152 degrees and whole quarter turns, so 8 to 12 of them.
			Assert.InRange(-spins[0], 720, 1152);
			Assert.Equal(0, spins[0] % 90);
			// Each round the box starts facing 90 or 270 degrees, that is sideways.
			Assert.Contains(play.facings[round], new[] { 90, 270 });
			Assert.Single(play.RightAnswers());
			play.Click("frames/frame" + play.RightAnswers()[0]);
			play.Do("wait 2");
		}
	}

	// The rank's stars, caption and digits; the score screen takes no input before 0.8 s and stops time at 2.5 s; its buttons.
	[Theory]
	[InlineData("btn_memorymode", 7, 3, "com_score_word_3", "700", "com_score_btn_0", "Title")]
	[InlineData("btn_logicmode", 5, 2, "com_score_word_2", "500", "com_score_btn_2", "Game")]
	[InlineData("btn_memorymode", 3, 1, "com_score_word_1", "300", "com_score_btn_2", "Game")]
	[InlineData("btn_logicmode", 0, 0, "com_score_word_0", "0", "com_score_btn_0", "Title")]
	public void TenRoundsEndOnTheRanksScoreScreen(string mode, int rights, int stars, string caption, string digits, string button, string level)
	{
		Play play = new Play();
		List<List<int>> rounds = play.Game(mode, rights);
		for (int round = 0; round < 10; round++)
		{
			if (mode == "btn_logicmode")
			{
				Assert.Single(rounds[round]);
				// The range rises 360 every three rounds by integer division: rounds 0-2 keep
				// 720-1152, 3-5 take 1080-1512, 6-8 take 1440-1872 and round 9 takes 1800-2232.
				Assert.InRange(-rounds[round][0], 720 + round / 3 * 360, 1152 + round / 3 * 360);
			}
			else
			{
				// Memory rounds have 2-3 turns in rounds 0-2, 3-5 in rounds 3-6 and 4-6 in rounds
				// 7-9.
				Assert.InRange(rounds[round].Count, round < 3 ? 2 : round < 7 ? 3 : 4, round < 3 ? 3 : round < 7 ? 5 : 6);
			}
		}
		// This click comes before 0.8 s and has to be ignored, so the level stays Game.
		play.Click("common_root/common_score/" + button);
		play.Do("wait 0.5");
		Assert.Equal("Game", Application.loadedLevelName);
		play.Do("wait 1.5");
		// Time still runs at 2 s and has stopped by 3 s.
		Assert.Equal(1, Time.timeScale);
		play.Do("wait 1");
		Assert.Equal(0, Time.timeScale);
		// One more com_score_effect_4 than stars is shown and com_score_ui_1 fills the rest up to
		// three; the digits are rights times 100, so 7 rights give 3 stars and "700".
		Assert.Equal(stars, play.Count("com_score_effect_4") - 1);
		Assert.Equal(3 - stars, play.Count("com_score_ui_1"));
		Assert.Equal(caption, play.Find("common_root/common_score/com_score_word_0").element);
		Assert.Equal(digits, play.Digits());
		// Escape must not open the pause view over the score screen.
		play.Do("key Escape");
		Assert.Null(play.Find("common_root/common_view/com_main"));

		// com_score_btn_0 goes to Title and com_score_btn_2 plays Game again; either one removes
		// the panel and brings time back to normal.
		play.Click("common_root/common_score/" + button);
		play.Do("wait 0.5");
		Assert.Equal(level, Application.loadedLevelName);
		Assert.Null(play.Find("common_root/common_score/com_score_bg"));
		Assert.Equal(1, Time.timeScale);
	}
}
