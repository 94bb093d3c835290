using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TouchTests
{
	[Fact]
	public void AButtonClicksOnlyWhenReleasedOnItself()
	{
		Host.Reset();
		Host.RegisterScene(0, "Touch", () =>
		{
			GameObject cam = new GameObject("camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>().orthographic = true;
			cam.camera.orthographicSize = 384;
			GameObject button = new GameObject("home");
			button.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
			button.AddComponent<Btn_Home>();
		});
		Host.LoadScene(0);
		LORVEVIK_TouchUpdate.InitStance();
		Host.Step(0.1f);

		Press(512, 384, 900, 384);
		Assert.False(Host.QuitRequested);
		Press(512, 384, 520, 390);
		Assert.True(Host.QuitRequested);
	}

	static void Press(float x, float y, float releaseX, float releaseY)
	{
		Host.SetInput(new Vector3(x, y, 0), true);
		Host.Step(0.1f);
		Host.SetInput(new Vector3(releaseX, releaseY, 0), true);
		Host.Step(0.1f);
		Host.SetInput(new Vector3(releaseX, releaseY, 0), false);
		Host.Step(0.1f);
		Host.Step(0.1f);
	}
}
