// Stand-in for the ex2D sprite plug-in: atlases of named elements, sprites that show one element, and frame animations. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class exAtlas : ScriptableObject
{
	public class Element
	{
		public string name;
		public int width;
		public int height;
	}

	public List<Element> elements = new List<Element>();

	// -1 when the atlas has no element of that name.
	public int GetIndexByName(string name)
	{
		return elements.FindIndex(e => e.name == name);
	}
}

// Shows one element of an atlas; its object gets a Renderer.
public class exSprite : MonoBehaviour
{
	public exAtlas atlas;
	public int index = -1;
	public Color color = Color.white;

	public float width { get { exAtlas.Element e = GetCurrentElement(); return e == null ? 0 : e.width; } }
	public float height { get { exAtlas.Element e = GetCurrentElement(); return e == null ? 0 : e.height; } }

	void Awake()
	{
		if (renderer == null) gameObject.AddComponent<Renderer>();
	}

	public void SetSprite(exAtlas atlas, int index, bool keepSize)
	{
		this.atlas = atlas;
		this.index = index;
	}

	public exAtlas.Element GetCurrentElement()
	{
		return atlas != null && index >= 0 && index < atlas.elements.Count ? atlas.elements[index] : null;
	}
}

public class exSpriteAnimClip : ScriptableObject
{
	public enum StopAction
	{
		DoNothing,
		Destroy
	}

	public class FrameInfo
	{
		public exAtlas atlas;
		public int index;
		public float length;
	}

	public float speed = 1;
	public float length;
	public StopAction stopAction = StopAction.DoNothing;
	public List<FrameInfo> frameInfos = new List<FrameInfo>();
}

// Plays a clip's frames on this object's exSprite, each for its length divided by the clip's speed, in game time.
public class exSpriteAnimation : MonoBehaviour
{
	List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();
	exSpriteAnimClip current;
	float time;

	public exSpriteAnimClip defaultAnimation;
	public bool playAutomatically;

	public void AddAnimation(exSpriteAnimClip clip)
	{
		animations.Add(clip);
	}

	public void Play(string clipName)
	{
		Play(animations.Find(c => c.name == clipName));
	}

	// "" asks whether any clip plays.
	public bool IsPlaying(string clipName)
	{
		return current != null && (clipName == "" || current.name == clipName);
	}

	public void SetFrame(string clipName, int frame)
	{
		exSpriteAnimClip clip = animations.Find(c => c.name == clipName);
		if (clip != null) Show(clip.frameInfos[frame]);
	}

	void Play(exSpriteAnimClip clip)
	{
		current = clip;
		time = 0;
		if (clip != null && clip.frameInfos.Count > 0) Show(clip.frameInfos[0]);
	}

	void Show(exSpriteAnimClip.FrameInfo frame)
	{
		GetComponent<exSprite>().SetSprite(frame.atlas, frame.index, false);
	}

	// In Start, so a clip and flag set after AddComponent still count.
	void Start()
	{
		if (playAutomatically) Play(defaultAnimation);
	}

	void Update()
	{
		if (current == null) return;
		time += Time.deltaTime;
		float end = 0;
		foreach (exSpriteAnimClip.FrameInfo frame in current.frameInfos)
		{
			end += frame.length / current.speed;
			if (time < end)
			{
				Show(frame);
				return;
			}
		}
		exSpriteAnimClip done = current;
		current = null;
		if (done.stopAction == exSpriteAnimClip.StopAction.Destroy) Destroy(gameObject);
	}
}
