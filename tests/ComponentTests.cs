/*
 * Drives single scene components through the engine's frame loop and checks what they do to
 * transforms, lights, materials, the camera and draw calls. Each test builds its own objects, adds
 * the component under test, sets its public fields, then advances time with Engine.Frame or
 * Engine.Frames and asserts on the result. The helpers make a parented child, a main camera, and a
 * key press that lasts one frame. The GameTest base resets the engine before each test and fails
 * it afterwards if the engine recorded any exception.
 */
using System.Linq;
using SciFiArsenal;
using syroren.PixelRender;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest
{
	/// <summary>
	/// The parent is set before the local position, so the position is taken relative to the parent
	/// rather than the world.
	/// </summary>
	static GameObject Child(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>
	/// The camera sits at z -10, so an object at world z 5 is 15 units in front of it; that 15 is
	/// the z of the WorldToScreenPoint checks below.
	/// </summary>
	static Camera MainCamera(bool orthographic)
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -10);
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = orthographic;
		return camera;
	}

	/// <summary>
	/// The key is down during exactly one frame and released after it, so one call is one press.
	/// </summary>
	static void Key(KeyCode key)
	{
		Input.SetKey(key, true);
		Engine.Frame();
		Input.SetKey(key, false);
	}

	[Fact]
	public void SaberscriptDrawsAFlickeringLineAndRetractsOnKey1()
	{
		GameObject go = new GameObject("line");
		LineRenderer line = go.AddComponent<LineRenderer>();
		Light light = new GameObject("light").AddComponent<Light>();
		light.intensity = 0;
		saberscript script = go.AddComponent<saberscript>();
		script.startpos = Child("start", go, Vector3.zero).transform;
		script.endpos = Child("end", go, new Vector3(0, 2, 0)).transform;
		script.saberLight = light;

		// min starts at 1 and max at 0 so the first sample replaces both; Clamp(w, 0, min) keeps
		// the smaller of w and min, and Clamp(w, max, 1) keeps the larger of w and max, giving
		// running extremes over 60 frames.
		float min = 1, max = 0;
		for (int i = 0; i < 60; i++)
		{
			Engine.Frame();
			min = Mathf.Clamp(line.startWidth, 0, min);
			max = Mathf.Clamp(line.startWidth, max, 1);
		}
		Assert.InRange(min, 0.22f, 0.24f);
		Assert.InRange(max, 0.27f, 0.29f);
		// The object sits at the origin, so the line's second point equals endpos's local (0, 2,
		// 0).
		Assert.Equal(new Vector3(0, 2, 0), line.GetPosition(1));
		Near(3, light.intensity, 0.2f);

		// One press retracts the blade: after 60 frames endpos is back near y 0 and the light is
		// exactly 0.
		Key(KeyCode.Alpha1);
		Engine.Frames(60);
		Near(0, script.endpos.localPosition.y, 0.01f);
		Assert.Equal(0, light.intensity);

		// A second press extends it again; the light is back near 3 within 19 frames and the blade
		// reaches y 2 by 59.
		Key(KeyCode.Alpha1);
		Engine.Frames(19);
		Near(3, light.intensity, 0.2f);
		Engine.Frames(40);
		Near(2, script.endpos.localPosition.y, 0.01f);
	}

	[Fact]
	public void LightFadeDimsThenDestroysAndOnlyWarnsWithoutALight()
	{
		GameObject go = new GameObject("flash");
		go.AddComponent<Light>().intensity = 4;
		go.AddComponent<SciFiLightFade>();
		// Six frames bring the intensity from 4 to about 2, and eight more destroy the object; go
		// == null uses Unity's equality for destroyed objects.
		Engine.Frames(6);
		Near(2, go.GetComponent<Light>().intensity, 0.4f);
		Engine.Frames(8);
		Assert.True(go == null);

		// Without a Light the component logs a message naming the object.
		new GameObject("dark").AddComponent<SciFiLightFade>();
		Engine.Frames(2);
		Assert.Contains("No light object found on dark", Engine.Log);
	}

	[Fact]
	public void LoopScriptRemakesItsEffectEveryLoopTime()
	{
		// Registering the prefab makes Resources.Load("spark") return it, and Instantiate names
		// each copy "spark(Clone)".
		Engine.RegisterPrefab("spark", () => new GameObject("spark"));
		GameObject go = new GameObject("looper");
		go.transform.position = new Vector3(1, 2, 3);
		SciFiLoopScript loop = go.AddComponent<SciFiLoopScript>();
		loop.chosenEffect = (GameObject)Resources.Load("spark");
		loop.loopTimeLimit = 0.5f;
		Engine.Frame();
		GameObject first = GameObject.Find("spark(Clone)");
		Assert.Equal(new Vector3(1, 2, 3), first.transform.position);
		// With 33 frames at 60 per second, 0.55 s has passed, more than the 0.5 s limit, so the
		// first clone is gone and a new one exists.
		Engine.Frames(32);
		Assert.True(first == null);
		Assert.NotNull(GameObject.Find("spark(Clone)"));
	}

	[Fact]
	public void RotatorsAndOrbitsTurnByTheirRatePerSecond()
	{
		// 60 frames are one second, so 90 degrees per second turns each object 90 degrees. Both
		// start pitched 90 about x, facing (0, -1, 0). In local space the turn is about the
		// object's own y, which now lies along world z, swinging forward to (1, 0, 0); in world
		// space it is about world y, which leaves (0, -1, 0) unchanged.
		GameObject local = new GameObject("local"), world = new GameObject("world");
		foreach (GameObject go in new[] { local, world })
		{
			go.transform.rotation = Quaternion.Euler(90, 0, 0);
			SciFiRotation rotation = go.AddComponent<SciFiRotation>();
			rotation.rotateVector = new Vector3(0, 90, 0);
			rotation.rotateSpace = go == local ? SciFiRotation.spaceEnum.Local : SciFiRotation.spaceEnum.World;
		}
		GameObject star = new GameObject("star");
		star.AddComponent<rotate_death_star>();

		// After one second at 90 degrees per second the moon is 3 units straight above the pivot
		// at (1, 2, 0), at (1, 5, 0).
		GameObject pivot = new GameObject("pivot"), moon = new GameObject("moon");
		pivot.transform.position = new Vector3(1, 2, 0);
		Orbit2D orbit = moon.AddComponent<Orbit2D>();
		orbit.pivotObject = pivot.transform;
		orbit.direction1 = new GameObject("direction").transform;
		orbit.distance = 3;
		orbit.speed = 90;

		Engine.Frames(60);
		Assert.True(Vector3.Distance(local.transform.forward, new Vector3(1, 0, 0)) < 0.01f);
		Assert.True(Vector3.Distance(world.transform.forward, new Vector3(0, -1, 0)) < 0.01f);
		Near(4, star.transform.eulerAngles.y);
		Assert.True(Vector3.Distance(moon.transform.position, new Vector3(1, 5, 0)) < 0.01f);
	}

	[Fact]
	public void ParralaxItemTurnsBackBeyondItsBounds()
	{
		GameObject go = new GameObject("item");
		ParralaxItem item = go.AddComponent<ParralaxItem>();
		// Over 120 frames, two seconds, x swings between about -2 and 2, and 90 degrees per second
		// gives 180 degrees about z. The clamps at ±10 keep the running extremes the same way as
		// above.
		item.minDirection = item.maxDirection = new Vector3(-1, 0, 0);
		item.rotationAxis = Vector3.forward;
		item.rotationSpeed = 90;
		float min = 0, max = 0;
		for (int i = 0; i < 120; i++)
		{
			Engine.Frame();
			min = Mathf.Clamp(go.transform.position.x, -10, min);
			max = Mathf.Clamp(go.transform.position.x, max, 10);
		}
		Assert.InRange(min, -2, -1.8f);
		Assert.InRange(max, 1.8f, 2);
		Near(180, go.transform.eulerAngles.z, 0.5f);
	}

	[Fact]
	public void LoopingSpriteWrapsItsOffsetIntoZeroToOne()
	{
		GameObject go = new GameObject("sky");
		LoopingSprite sprite = go.AddComponent<LoopingSprite>();
		sprite.renderer = go.AddComponent<MeshRenderer>();
		// One second at (-0.5, 1.25) gives a raw offset of (-0.5, 1.25); wrapped into zero to one
		// that is (0.5, 0.25).
		sprite.scrollSpeed = new Vector2(-0.5f, 1.25f);
		Engine.Frames(60);
		Vector2 offset = sprite.renderer.material.GetTextureOffset("_MainTex");
		Near(0.5f, offset.x, 0.001f);
		Near(0.25f, offset.y, 0.001f);
	}

	[Fact]
	public void IntensitySliderSetsTheSkyboxExposureWithinItsRange()
	{
		new GameObject("gui").AddComponent<IntensityControl>();
		Engine.Frame();
		// The exposure starts at 1; a slider value of 10 is clamped to 4 and 0.1 is clamped to
		// 0.25.
		Assert.Equal(1, RenderSettings.skybox.GetFloat("_Exposure"));
		GUILayout.slider = 10;
		Engine.Frames(2);
		Assert.Equal(4, RenderSettings.skybox.GetFloat("_Exposure"));
		GUILayout.slider = 0.1f;
		Engine.Frames(2);
		Assert.Equal(0.25f, RenderSettings.skybox.GetFloat("_Exposure"));
	}

	[Fact]
	public void MouseLookEasesTowardsTheClampedPitchAndTheYaw()
	{
		GameObject go = new GameObject("head");
		go.AddComponent<MouseLookScript>();
		// A large downward mouse Y drives the pitch toward its clamp; after one frame the pitch is
		// only part of the way, between 1 and 89.
		Input.SetAxis("Mouse Y", -100);
		Input.SetAxis("Mouse X", 1);
		Engine.Frame();
		Assert.InRange(go.transform.eulerAngles.x, 1, 89);
		Engine.Frames(59);
		Input.SetAxis("Mouse Y", 0);
		Input.SetAxis("Mouse X", 0);
		Engine.Frames(60);
		// Pitch 90 looks straight down; the yaw of 3.5 a frame turns the top of the view.
		Assert.True(Vector3.Distance(go.transform.forward, new Vector3(0, -1, 0)) < 0.01f);
		// 60 frames of Mouse X at 1 give 60 × 3.5 = 210 degrees of yaw.
		Assert.True(Vector3.Distance(go.transform.up, Quaternion.Euler(0, 210, 0) * Vector3.forward) < 0.01f);
	}

	[Fact]
	public void QuantizeAnimationHoldsTheAnimatorOnSteppedFrames()
	{
		GameObject go = new GameObject("sprite");
		QuantizeAnimation quantize = go.AddComponent<QuantizeAnimation>();
		quantize.animationName = "walk";
		quantize.speed = 2;
		// The test adds no Animator; it is read from the object after the frames. Its speed is 0,
		// so the state time is set rather than played.
		Engine.Frames(73);
		Animator animator = go.GetComponent<Animator>();
		Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("walk"));
		Assert.Equal(0, animator.speed);
		// 73 frames are 1.217 s of a 2 s loop: 0.608, held on the step 0.6.
		Near(0.6f, animator.GetCurrentAnimatorStateInfo(0).normalizedTime, 0.0001f);
		Engine.Frames(60);
		// 133 frames are 2.217 s, 1.108 loops, whose fraction 0.108 is held on the step 0.1.
		Near(0.1f, animator.GetCurrentAnimatorStateInfo(0).normalizedTime, 0.0001f);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ScreenPlacementPutsTheObjectInEachCellWithItsOffset(bool orthographic)
	{
		Camera camera = MainCamera(orthographic);
		GameObject go = new GameObject("badge");
		Vector2 offset = new Vector2(20, 30);
		// The screen is 1080 by 1920. Column is cell % 3 and row is cell / 3, with row 0 at the
		// top. The offset moves inward from the left, right, top and bottom edges, and right and
		// down in the middle column and row; cell 4 expects (560, 930).
		float[] xs = { 20, 540 + 20, 1080 - 20 }, ys = { 1920 - 30, 960 - 30, 30 };
		foreach (ScreenPosition cell in System.Enum.GetValues(typeof(ScreenPosition)))
		{
			go.ScreenPlacement(cell, offset);
			Vector3 screen = camera.WorldToScreenPoint(go.transform.position);
			Near(xs[(int)cell % 3], screen.x, 0.1f);
			Near(ys[(int)cell / 3], screen.y, 0.1f);
		}

		// Every overload, and the component, place it the same way.
		go.transform.position = new Vector3(0, 0, 5);
		go.ScreenPlacement(ScreenPosition.LowerLeft);
		Assert.True(Vector3.Distance(camera.WorldToScreenPoint(go.transform.position), new Vector3(0, 0, 15)) < 0.1f);
		go.ScreenPlacement(ScreenPosition.UpperRight, camera);
		go.ScreenPlacement(ScreenPosition.UpperRight, offset, camera);
		go.transform.ScreenPlacement(ScreenPosition.LowerLeft);
		go.transform.ScreenPlacement(ScreenPosition.LowerLeft, camera);
		go.transform.ScreenPlacement(ScreenPosition.LowerLeft, offset, camera);
		go.transform.ScreenPlacement(ScreenPosition.LowerLeft, offset);
		Assert.True(Vector3.Distance(camera.WorldToScreenPoint(go.transform.position), new Vector3(20, 30, 15)) < 0.1f);
		// The component centres the object after one frame, with no offset: (540, 960).
		ScreenPlacement component = go.AddComponent<ScreenPlacement>();
		component.position = ScreenPosition.Middle;
		Engine.Frame();
		Assert.True(Vector3.Distance(camera.WorldToScreenPoint(go.transform.position), new Vector3(540, 960, 15)) < 0.1f);
	}

	[Fact]
	public void OrthographicSetupMakesOneUnitOnePixel()
	{
		Camera camera = MainCamera(false);
		camera.gameObject.AddComponent<OrthographicSetup>();
		Engine.Frame();
		Assert.True(camera.orthographic);
		// An orthographic size of 960 is half the 1920-pixel height, so one world unit spans one
		// pixel.
		Assert.Equal(960, camera.orthographicSize);
	}

	[Fact]
	public void FullScreenQuadCoversTheViewOnlyWhenItShouldDraw()
	{
		Camera camera = MainCamera(false);
		GameObject go = new GameObject("quad");
		FullScreenQuad quad = go.AddComponent<FullScreenQuad>();
		quad.zScale = 0.5f;
		quad.renderWhenPlaying = true;
		Engine.Frame();
		// Nothing is drawn while the material is unset.
		Assert.Empty(Graphics.drawn);

		quad.material = new Material();
		Engine.Frame();
		Vector3[] corners = Graphics.drawn.Single().Value;
		Assert.Same(camera, Graphics.drawn.Single().Key);
		// The four corners land on the screen corners in the order lower-left, lower-right,
		// upper-right, upper-left, at depth 500.
		Vector3[] expected = { new Vector3(0, 0, 500), new Vector3(1080, 0, 500), new Vector3(1080, 1920, 500), new Vector3(0, 1920, 500) };
		for (int i = 0; i < 4; i++) Assert.True(Vector3.Distance(expected[i], camera.WorldToScreenPoint(corners[i])) < 0.1f);

		// Nothing is drawn with renderWhenPlaying off, nor with it on when the camera's culling
		// mask leaves out the quad's layer 8.
		Graphics.drawn.Clear();
		quad.renderWhenPlaying = false;
		Engine.Frame();
		quad.renderWhenPlaying = true;
		go.layer = 8;
		camera.cullingMask = ~(1 << 8);
		Engine.Frame();
		Assert.Empty(Graphics.drawn);
	}
}
