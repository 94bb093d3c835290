using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does, on a new player with the game's statics as at launch, and
/// drives it with the start's own commands, reading what they print.
/// </summary>
public class Play
{
	public record Seen(string path, string element, string at, int rot);

	// The game's static fields as at launch; collections among them start empty again.
	static readonly List<(FieldInfo field, object value)> launch = new List<(FieldInfo, object)>();

	static Play()
	{
		foreach (Type type in typeof(GameManage).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters) continue;
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!field.IsLiteral && !field.IsInitOnly) launch.Add((field, field.GetValue(null)));
			}
		}
	}

	readonly StringWriter output = new StringWriter();
	public readonly string dataPath = Directory.CreateTempSubdirectory().FullName;
	public List<int> facings = new List<int>();

	public Play(string platform = "LinuxPlayer", string language = "English", Action beforeStart = null)
	{
		Host.Reset();
		foreach (var (field, value) in launch) field.SetValue(null, value is ICollection ? Activator.CreateInstance(value.GetType()) : value);
		Console.SetOut(output);
		Host.PersistentDataPath = dataPath;
		beforeStart?.Invoke();
		Program.Start(new[] { platform, language });
	}

	// A game in memory mode, its intro over.
	public static Play InGame(string platform = "LinuxPlayer")
	{
		Play play = new Play(platform);
		play.Do("wait 0.5");
		play.Click("btn_memorymode");
		play.Do("wait 3");
		return play;
	}

	public string Log { get { return output.ToString(); } }

	public void Do(string command) { Program.Command(command); }

	public List<Seen> Show()
	{
		System.Text.StringBuilder log = output.GetStringBuilder();
		int from = log.Length;
		Do("show");
		List<Seen> seen = new List<Seen>();
		foreach (Match m in Regex.Matches(log.ToString(from, log.Length - from), @"(\S+) (\S+) at (.+) rot (\d+)")) seen.Add(new Seen(m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value, int.Parse(m.Groups[4].Value)));
		return seen;
	}

	public Seen Find(string path) { return Show().Find(s => s.path == path); }

	public int Count(string element) { return Show().FindAll(s => s.element == element).Count; }

	public void Click(string path) { Do("click " + Find(path).at); }

	// Runs frames until the answers show; gives each spin of the box in degrees, and adds the character's rotation before them to facings.
	public List<int> Spins()
	{
		List<int> spins = new List<int>();
		int last = 0, lastFacing = 0;
		bool turning = false;
		for (int frame = 0; frame < 200 && Find("answers/answer1") != null; frame++) Do("wait 0.034");
		for (int frame = 0; frame < 1000 && Find("answers/answer1") == null; frame++)
		{
			Do("wait 0.034");
			int rot = Rotation("props"), delta = (rot - last + 540) % 360 - 180;
			if (delta != 0 && !turning)
			{
				spins.Add(0);
				if (spins.Count == 1) facings.Add(lastFacing);
			}
			if (delta != 0) spins[spins.Count - 1] += delta;
			turning = delta != 0;
			last = rot;
			lastFacing = Rotation("props/character");
		}
		return spins;
	}

	static int Rotation(string path) { return (int)System.Math.Round(GameObject.Find(path).transform.eulerAngles.z) % 360; }

	// The answers that show the character as it faces now.
	public List<int> RightAnswers()
	{
		Seen character = Find("props/character");
		List<int> right = new List<int>();
		for (int i = 1; i <= 4; i++)
		{
			Seen answer = Find("answers/answer" + i);
			if (answer.element.Split('_')[0] == character.element.Split('_')[0] && answer.rot == character.rot) right.Add(i);
		}
		return right;
	}

	public string Digits()
	{
		string digits = "";
		foreach (Seen s in Show())
		{
			if (s.element.StartsWith("com_score_num_")) digits += s.element.Substring(14);
		}
		return digits;
	}

	// Plays the rounds from the title's button, answering the first `rights` rightly; gives the spins of each round.
	public List<List<int>> Game(string button, int rights, int rounds = 10)
	{
		Do("wait 0.5");
		Click(button);
		Do("wait 0.5");
		List<List<int>> spins = new List<List<int>>();
		for (int round = 0; round < rounds; round++)
		{
			spins.Add(Spins());
			int right = RightAnswers()[0];
			Click("frames/frame" + (round < rights ? right : right % 4 + 1));
			Do("wait 2");
		}
		return spins;
	}
}
