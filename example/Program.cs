using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Does Unity's part: loads the title, runs the frames and turns typed commands into input.
/// Arguments: [platform] [system language], as RuntimePlatform and SystemLanguage names.
/// Commands, one a line: wait S | click X Y | drag X1 Y1 X2 Y2 | key NAME | show
/// </summary>
public static class Program
{
	const float Step = 1 / 30f;
	static Vector3 pointer;

	public static void Main(string[] args)
	{
		Start(args);
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null) Command(line);
	}

	public static void Start(string[] args)
	{
		Host.Reset();
		if (args.Length > 0) Host.Platform = Enum.Parse<RuntimePlatform>(args[0]);
		if (args.Length > 1) Host.Language = Enum.Parse<SystemLanguage>(args[1]);
		Scenes.Register();
		Host.LoadScene(0);
	}

	public static void Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		float[] n = Array.ConvertAll(words[1..], w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0);
		switch (words[0])
		{
		case "wait":
			for (int i = 0; i < Math.Round(n[0] / Step); i++) Frame(pointer, false);
			break;
		case "click":
			Frame(new Vector3(n[0], n[1], 0), true);
			Frame(pointer, false);
			break;
		case "drag":
			Frame(new Vector3(n[0], n[1], 0), true);
			Frame(new Vector3(n[2], n[3], 0), true);
			Frame(pointer, false);
			break;
		case "key":
			Frame(pointer, false, Enum.Parse<KeyCode>(words[1]));
			Frame(pointer, false);
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("commands: wait S | click X Y | drag X1 Y1 X2 Y2 | key NAME | show");
			break;
		}
	}

	static void Frame(Vector3 at, bool pressed, params KeyCode[] keys)
	{
		pointer = at;
		Host.SetInput(at, pressed, keys);
		Host.Step(Step);
	}

	/// <summary>
	/// One line for each visible sprite: its path, its element, the screen point where a click lands
	/// on it (through the highest camera that sees it) and its z rotation.
	/// </summary>
	public static void Show()
	{
		foreach (exSprite sprite in Host.Sprites())
		{
			Transform t = sprite.transform;
			string path = t.name;
			for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
			string at = "off screen";
			Camera[] cameras = Camera.allCameras;
			for (int i = cameras.Length - 1; i >= 0; i--)
			{
				Vector3 s = cameras[i].WorldToScreenPoint(t.position);
				if (s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height)
				{
					at = Math.Round(s.x) + " " + Math.Round(s.y);
					break;
				}
			}
			Console.WriteLine(path + " " + sprite.GetCurrentElement().name + " at " + at + " rot " + Math.Round(t.eulerAngles.z) % 360);
		}
	}
}
