/*
 * Builds each scene's objects in code: Register ties scene indices and names to builder methods,
 * and index 0 is the one Program.Start loads. Host.LoadScene runs a builder with building set and
 * wakes the new root trees only after it returns, so every component here wakes after the whole
 * scene exists. Each builder fills a blank exAtlas with named, sized elements, then places
 * sprites, collider buttons and animations from it and hands the scripts the objects and clips
 * they use. Under the camera that MainCamera makes, one world unit is one screen pixel.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes that Unity's editor would hold, built in code: only the objects, components and field
/// values that the scripts look up or are handed. The art is blank: atlases name their elements and
/// give their sizes, nothing more.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene(0, "Title", BuildTitle);
		Host.RegisterScene(1, "Game", BuildGame);
		Host.RegisterScene(2, "Baby2Push", () => MainCamera());
	}

	static void BuildTitle()
	{
		exAtlas common = (exAtlas)Resources.Load("CommonAtlas", typeof(exAtlas));
		// All four mode-button elements are 260 by 120, the size that Button gives their
		// colliders.
		exAtlas atlas = Atlas(260, 120, "btn_memorymode_0", "btn_memorymode_1", "btn_logicmode_0", "btn_logicmode_1");
		Add(atlas, 1024, 768, "splash", "background");
		Add(atlas, 500, 150, "title_en", "title_es");
		AudioClip click = (AudioClip)Resources.Load("sound/U_074", typeof(AudioClip));

		GameObject camera = MainCamera();
		camera.AddComponent<Resolution>();
		camera.AddComponent<RegisterCheck>();
		TitleManage title = camera.AddComponent<TitleManage>();
		Sprite("background", null, 0, 0, 1, atlas, "background");

		GameObject home = Button("btn_home", -340, 230, common, "com_pause_btn_8");
		home.AddComponent<Btn_Home>();
		// Of the three button clips only this one plays by itself. Its end event is
		// StartBtnMemoryModeAnim, the memory button's is StartBtnLogicModeAnim and the logic
		// button sends none. Both mode buttons wait for a Play call, such as the ones TitleManage
		// makes.
		Animate(home, true, 0.5f, "StartBtnMemoryModeAnim");

		title.btnMemoryMode = Button("btn_memorymode", -200, -150, atlas, "btn_memorymode_0");
		title.btnMemoryMode.AddComponent<AudioSource>().clip = click;
		title.btnMemoryMode.AddComponent<Btn_MemoryMode>();
		Animate(title.btnMemoryMode, false, 0.5f, "StartBtnLogicModeAnim");

		title.btnLogicMode = Button("btn_logicmode", 200, -150, atlas, "btn_logicmode_0");
		title.btnLogicMode.AddComponent<AudioSource>().clip = click;
		title.btnLogicMode.AddComponent<Btn_LogicMode>();
		Animate(title.btnLogicMode, false, 0.5f, null);

		GameObject titleText = new GameObject("title");
		titleText.AddComponent<AppLanguage>();
		Sprite("en", titleText.transform, 0, 150, 0, atlas, "title_en");
		Sprite("es", titleText.transform, 0, 150, 0, atlas, "title_es");

		GameObject splash = new GameObject("splash");
		splash.AddComponent<OnStart>();
		Sprite("splash", splash.transform, 0, 0, -2, atlas, "splash");

		GameObject promotion = new GameObject("promotion");
		// With no atlas this object gets no exSprite. It is made inactive at once, so LoadScene's
		// AwakeTree skips it and the components added below are not woken when the scene loads.
		GameObject icon = Sprite("moregame", promotion.transform, 420, -300, 0, null, null);
		icon.SetActive(false);
		MoreGameBeatFrame beat = icon.AddComponent<MoreGameBeatFrame>();
		beat.moreGameSpriteRender = icon.AddComponent<SpriteRenderer>();
		icon.AddComponent<MoveUpAndDown>();
		promotion.AddComponent<Baby2Push>().firstActiveGameObjectList = new List<GameObject> { icon };
		promotion.AddComponent<Baby2Cache>();
	}

	static void BuildGame()
	{
		exAtlas atlas = Atlas(120, 120, "bee_0", "bee_1", "squirrel_0", "squirrel_1");
		Add(atlas, 160, 160, "square_0", "square_1");
		Add(atlas, 60, 60, "face_0", "face_1");
		// Six cover elements of each kind, numbered 0 to 5, which are the frames that the cover
		// clips below step through.
		for (int i = 0; i < 6; i++) Add(atlas, 220, 220, "boxCover_" + i, "colorBoxCover_" + i);
		Add(atlas, 1024, 200, "ground", "hill", "tree", "rainbow", "cloud", "scoreBar", "box");

		GameObject background = new GameObject("backgroundObj");
		background.AddComponent<GameBackgroundAnim>();
		AudioSource music = background.AddComponent<AudioSource>();
		music.clip = (AudioClip)Resources.Load("sound/U_069", typeof(AudioClip));
		music.loop = true;
		music.Play();
		// One reveal every 0.1 s, twelve in all (the trees come together), then the end of the intro.
		AnimationClip intro = Animate(background, true, 1.3f, "backgroundAnimStop");
		// Events at 0.1, 0.2 … 1.2 s all come before the end event at 1.3 s, so the last reveal
		// lands a tenth of a second before backgroundAnimStop.
		for (int i = 1; i <= 12; i++) intro.AddEvent(new AnimationEvent { time = i * 0.1f, functionName = "backgroundAnimUpdate" });
		Sprite("ground", background.transform, 0, -300, 5, atlas, "ground");
		Transform hills = new GameObject("hills").transform;
		hills.parent = background.transform;
		Sprite("hill1", hills, -300, -200, 5, atlas, "hill");
		Sprite("hill2", hills, 300, -200, 5, atlas, "hill");
		Transform trees = new GameObject("trees").transform;
		trees.parent = background.transform;
		Sprite("tree1", trees, -420, -100, 4, atlas, "tree");
		Sprite("tree2", trees, 420, -100, 4, atlas, "tree");
		Sprite("rainbow", background.transform, 0, 200, 5, atlas, "rainbow");
		Transform clouds = new GameObject("clouds").transform;
		clouds.parent = background.transform;
		for (int i = 1; i <= 3; i++)
		{
			// x = -600 + 300i puts the clouds at -300, 0 and 300; only the first two get a 4 s
			// clip, with no event.
			GameObject cloud = Sprite("cloud" + i, clouds, -600 + 300 * i, 260, 5, atlas, "cloud");
			if (i < 3) Animate(cloud, false, 4, null);
		}
		Sprite("scoreBar", null, 0, 333, 2, atlas, "scoreBar");

		GameObject props = new GameObject("props");
		// Box, character and cover are children at local 0, so all three sit at (0, 100), with z
		// values 2, 1 and 0; boxCoverAnim is placed at the same point without a parent.
		props.transform.position = new Vector3(0, 100, 0);
		Sprite("box", props.transform, 0, 0, 2, atlas, "box");
		Sprite("character", props.transform, 0, 0, 1, atlas, "bee_1");
		Sprite("boxCover", props.transform, 0, 0, 0, atlas, "boxCover_5");
		GameObject cover = Sprite("boxCoverAnim", null, 0, 100, 0, atlas, "boxCover_0");
		exSpriteAnimation coverAnim = cover.AddComponent<exSpriteAnimation>();
		// With first 0 and step 1 the closing clip shows boxCover_0 to boxCover_5; the opening
		// clip, with first 5 and step -1, shows them in reverse. Each lasts 0.6 s.
		coverAnim.AddAnimation(SpriteClip("boxCoverCloseAnim", atlas, "boxCover_", 0, 1));
		coverAnim.AddAnimation(SpriteClip("boxCoverOpenAnim", atlas, "boxCover_", 5, -1));
		coverAnim.AddAnimation(SpriteClip("colorBoxCoverCloseAnim", atlas, "colorBoxCover_", 0, 1));
		coverAnim.AddAnimation(SpriteClip("colorBoxCoverOpenAnim", atlas, "colorBoxCover_", 5, -1));

		Transform frames = new GameObject("frames").transform;
		Transform answers = new GameObject("answers").transform;
		for (int i = 1; i <= 4; i++)
		{
			// x = -550 + 220i gives -330, -110, 110 and 330, so the 160-wide colliders from
			// square_0 leave 60 units between frames.
			GameObject frame = Button("frame" + i, -550 + 220 * i, -250, atlas, "square_0");
			frame.transform.parent = frames;
			exSpriteAnimation selected = frame.AddComponent<exSpriteAnimation>();
			// A count of 2 gives square_0 then square_1, 0.2 s in all.
			selected.AddAnimation(SpriteClip("frameSelectedAnim", atlas, "square_", 0, 1, 2));
			// Answer sprites have no collider; each sits at its frame's point at z -1, so a ray
			// there can hit only the frame.
			Sprite("answer" + i, answers, -550 + 220 * i, -250, -1, atlas, "bee_0");
		}

		GameObject camera = MainCamera();
		camera.AddComponent<AudioSource>();
		GameManage game = camera.AddComponent<GameManage>();
		game.resAtlas = atlas;
		// (-10000, -10000) is far beyond the view's half-extents of 512 by 384, so Show reports
		// this object as off screen.
		game.facePreb = Sprite("face", null, -10000, -10000, 0, atlas, "face_1");
		Animate(game.facePreb, true, 1, null);
		game.moveAudioClip = (AudioClip)Resources.Load("sound/U_073", typeof(AudioClip));
		game.rightAudioClip = (AudioClip)Resources.Load("sound/U_069", typeof(AudioClip));
		game.wrongAudioClip = (AudioClip)Resources.Load("sound/U_070", typeof(AudioClip));
	}

	/// <summary>
	/// A size of 384, half of the 768 screen height, makes one unit one pixel: the half width is
	/// 384 × 1024 / 768 = 512, so screen x 1024 maps to local x 512. Camera.main looks for this
	/// tag.
	/// </summary>
	static GameObject MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 384;
		return go;
	}

	static exAtlas Atlas(int width, int height, params string[] names)
	{
		exAtlas atlas = ScriptableObject.CreateInstance<exAtlas>();
		Add(atlas, width, height, names);
		return atlas;
	}

	static void Add(exAtlas atlas, int width, int height, params string[] names)
	{
		foreach (string name in names) atlas.elements.Add(new exAtlas.Element { name = name, width = width, height = height });
	}

	/// <summary>
	/// Without an atlas this makes only an empty GameObject placed at the position. x, y and z are
	/// local to the parent, or world positions when the parent is null.
	/// </summary>
	static GameObject Sprite(string name, Transform parent, float x, float y, float z, exAtlas atlas, string element)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		if (atlas != null) go.AddComponent<exSprite>().SetSprite(atlas, atlas.GetIndexByName(element), false);
		return go;
	}

	// A sprite with a collider of its size.
	static GameObject Button(string name, float x, float y, exAtlas atlas, string element)
	{
		GameObject go = Sprite(name, null, x, y, 0, atlas, element);
		exAtlas.Element e = atlas.elements[atlas.GetIndexByName(element)];
		// The box is centred on the sprite and is one unit deep. For btn_memorymode at (-200,
		// -150) it spans x -330 to -70 and y -210 to -90; with the camera at the origin, that is
		// screen x 182 to 442 and y 174 to 294.
		go.AddComponent<BoxCollider>().size = new Vector3(e.width, e.height, 1);
		return go;
	}

	// An animation of one clip that sends the event at its end.
	static AnimationClip Animate(GameObject go, bool playAutomatically, float length, string endEvent)
	{
		AnimationClip clip = new AnimationClip { name = go.name, length = length };
		if (endEvent != null) clip.AddEvent(new AnimationEvent { time = length, functionName = endEvent });
		Animation animation = go.AddComponent<Animation>();
		animation.clip = clip;
		animation.playAutomatically = playAutomatically;
		return clip;
	}

	// Frames prefix+first, prefix+(first+step), ... up to `count` of them (six by default), 0.1 s each.
	static exSpriteAnimClip SpriteClip(string name, exAtlas atlas, string prefix, int first, int step, int count = 6)
	{
		exSpriteAnimClip clip = ScriptableObject.CreateInstance<exSpriteAnimClip>();
		clip.name = name;
		for (int i = 0; i < count; i++)
		{
			clip.frameInfos.Add(new exSpriteAnimClip.FrameInfo { atlas = atlas, index = atlas.GetIndexByName(prefix + (first + i * step)), length = 0.1f });
		}
		clip.length = count * 0.1f;
		return clip;
	}
}
