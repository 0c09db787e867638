/*
 * Runs the example through Program commands, from the side choice into the main scene, and checks
 * the saved PlayerPrefs, the built objects and the calls recorded to MainActivity. StartMain taps
 * dark_side and waits one frame, optionally saving a hilt first. Engine.Reset inside a test gives
 * the next StartMain a clean engine. Calls counts exact call strings.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainSceneTests : GameTest
{
	/// <summary>
	/// Enumerating a Transform yields only its direct children.
	/// </summary>
	static Transform[] Children(string name)
	{
		return Find(name).transform.Cast<Transform>().ToArray();
	}

	[Fact]
	public void ChoosingASideStoresItAndLoadsTheMainScene()
	{
		StartMain();
		Assert.Equal("dark", PlayerPrefs.GetString("side"));
		Assert.NotNull(Find("Background Camera"));

		Program.Start();
		Run("click light_side", "wait 1");
		Assert.Equal("light", PlayerPrefs.GetString("side"));
		Assert.NotNull(Find("Background Camera"));

		// Any other collider stores an empty side and still loads the scene.
		Program.Start();
		// A bare collider named title stands for any tap target other than the two sides.
		new GameObject("title").AddComponent<BoxCollider>();
		Run("tap title");
		Assert.Equal("", PlayerPrefs.GetString("side"));
		Assert.NotNull(Find("Background Camera"));
	}

	[Fact]
	public void BuildingTheWeaponWritesBackTheDefaultsAndSendsTheItemList()
	{
		StartMain();
		// With nothing saved, the defaults are written back to PlayerPrefs when the weapon is
		// built.
		Assert.Equal(new[] { "h102", "s100", "b100", "m203" }, new[] { "hiltID", "saberID", "backgroundID", "soundbgID" }.Select(PlayerPrefs.GetString));
		Assert.Single(Find("MySaber").GetComponentsInChildren<Transform>(), t => t.name == "hilt");
		Assert.Equal(new[] { "background_b100(Clone)" }, Children("Background").Select(t => t.name));
		string list = Engine.ActivityCalls.Single(c => c.StartsWith("MainActivity._GetListOfItems("));
		// Splitting on "id": gives one more piece than there are matches, so the list names 14
		// items, and the deleted h114 is not among them.
		Assert.Equal(14, list.Split("\"id\":").Length - 1);
		Assert.DoesNotContain("h114", list);
	}

	[Fact]
	public void TheSavedHiltChoosesThePrefabAndItsScale()
	{
		// The item data's point decimals read the same where the device writes a decimal comma.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		// h111 scales its hilt to 0.5, h105 has a Saber_top part and h110 a Secondary_glow part.
		StartMain("h111");
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), Find("hilt").transform.localScale);

		Engine.Reset();
		StartMain("h105");
		Assert.NotNull(Find("Saber_top"));

		Engine.Reset();
		StartMain("h110");
		Assert.NotNull(Find("Secondary_glow"));
	}

	[Fact]
	public void ADeletedSavedHiltFallsBackToTheDefault()
	{
		// A saved hilt that is marked deleted is replaced by the default h102, and h105's
		// Saber_top is absent.
		StartMain("h114");
		Assert.Equal("h102", PlayerPrefs.GetString("hiltID"));
		Assert.Null(Find("Saber_top"));
	}

	[Fact]
	public void TheActivityChangesAChoice()
	{
		StartMain();
		Run("select b102|||3");
		Assert.Equal(new[] { "background_b102(Clone)" }, Children("Background").Select(t => t.name));
		// Selecting b100 and then pressing H still leaves b102 as the background.
		Run("select b100|||3", "key H");
		Assert.Equal(new[] { "background_b102(Clone)" }, Children("Background").Select(t => t.name));

		// Selecting s101 turns both the trail's start colour and its material red.
		Run("select s101|||2", "wait 1");
		Assert.Equal(new Color32(255, 0, 0, 255), (Color32)Find("trail").GetComponent<saberTrail>().startColor);
		Assert.Equal(new Color32(255, 0, 0, 255), (Color32)Find("trail").GetComponent<Renderer>().material.color);

		Run("select h111|||1");
		Assert.Equal("h111", PlayerPrefs.GetString("hiltID"));
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), Find("hilt").transform.localScale);

		// An unparsable selection is logged and leaves the saved hilt unchanged.
		Run("select nonsense");
		Assert.Contains("error while getting id..nonsense", Engine.Log);
		Assert.Equal("h111", PlayerPrefs.GetString("hiltID"));

		// setInAppStatus "1" stores 1 in isProVersion, and "yes" stores 0.
		Find("Background Camera").SendMessage("setInAppStatus", "1");
		Assert.Equal(1, PlayerPrefs.GetInt("isProVersion"));
		Find("Background Camera").SendMessage("setInAppStatus", "yes");
		Assert.Equal(0, PlayerPrefs.GetInt("isProVersion"));

		Run("store");
		Assert.NotNull(Find("HiltsPlaceholder"));
	}

	[Fact]
	public void TappingTheSaberTurnsItOnAndOff()
	{
		StartMain();
		GameObject blade = Find("blade"), trail = Find("trail");
		ParticleSystem glow = Find("LaserSwordBladeGlow").GetComponent<ParticleSystem>();

		// The tap sends status 1, grows the blade to scale 1 over 60 frames, enables the trail and
		// starts the glow in (0, 128, 255).
		Run("tap saber", "wait 60");
		Assert.Equal(1, Calls("_SendSaberStatus(1)"));
		Near(1, blade.transform.localScale.y);
		Assert.True(trail.GetComponent<Renderer>().enabled);
		Assert.True(glow.isPlaying);
		Assert.Equal(new Color32(0, 128, 255, 255), (Color32)glow.startColor);

		Run("tap saber", "wait 60");
		Assert.Equal(1, Calls("_SendSaberStatus(0)"));
		Near(0, blade.transform.localScale.y);
		Assert.False(trail.GetComponent<Renderer>().enabled);
		Assert.False(glow.isPlaying);

		// Key O turns the saber on without another status call, so only two were ever sent.
		Run("key O", "wait 60");
		Near(1, blade.transform.localScale.y);
		Assert.True(glow.isPlaying);
		Assert.Equal(2, Engine.ActivityCalls.Count(c => c.Contains("_SendSaberStatus")));

		// M toggles the blade alone.
		Run("key M", "wait 60");
		Near(0, blade.transform.localScale.y);
		Assert.True(glow.isPlaying);
	}

	[Fact]
	public void TheDualAndTripleWeaponsTurnOnAllTheirParts()
	{
		// The dual hilt lights both blades and both glows; after a second tap, blade (1) is at
		// 0.53 after 60 frames.
		StartMain("h105");
		Run("tap saber", "wait 60");
		Near(1, Find("blade").transform.localScale.y);
		Near(1, Find("blade (1)").transform.localScale.y);
		Assert.True(Find("LaserSwordBladeGlow (1)").GetComponent<ParticleSystem>().isPlaying);
		Run("tap saber", "wait 60");
		Near(0.53f, Find("blade (1)").transform.localScale.y);

		Engine.Reset();
		// The triple hilt starts its three glows; one frame after switching off, the left glow
		// object is gone.
		StartMain("h110");
		Run("tap saber", "wait 60");
		Assert.True(Find("LaserSwordBladeGlowLeft").GetComponent<ParticleSystem>().isPlaying);
		Assert.True(Find("LaserSwordBladeGlowRight").GetComponent<ParticleSystem>().isPlaying);
		Assert.True(Find("Secondary_glow").GetComponent<ParticleSystem>().isPlaying);
		Run("tap saber", "wait 1");
		Assert.Null(Find("LaserSwordBladeGlowLeft"));
	}

	[Fact]
	public void TiltPosesTheSingleBladeAndDragSpinsIt()
	{
		StartMain();
		Transform saber = Find("MySaber").transform;
		// Tilting by (0.2, -0.5, 0) poses the saber at 25 about x and 354, which is -6, about z.
		Run("tap saber", "tilt 0.2 -0.5 0", "wait 90");
		Vector3 pose = saber.eulerAngles;
		Near(25, pose.x, 0.5f);
		Near(354, pose.z, 0.5f);

		// A 30-pixel drag turns the saber to 340 degrees, which is -20, about y.
		Run("tilt 0 0 0", "tap saber", "wait 120", "drag saber 30 0");
		Near(340, saber.eulerAngles.y, 0.5f);

		Run("key X");
		Assert.True(saber.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("anim_close_saber"));
		Run("key A");
		Assert.Equal(new Vector3(7.3f, 7.3f, 41f), Find("hilt").transform.localScale);
		// L and B are only pressed; Dispose fails the test if they raised an engine exception.
		Run("key L", "key B");
	}

	[Fact]
	public void TheDualBladeTurnsAboutItsHiltUpToAngleMax()
	{
		StartMain("h105");
		Run("tap saber", "tilt 0.5 0 0", "wait 60");
		// A tilt of 0.5 turns the hilt and Saber_top together to 330, which is -30, about z.
		Near(330, Find("hilt").transform.eulerAngles.z, 0.1f);
		Near(330, Find("Saber_top").transform.eulerAngles.z, 0.1f);

		Run("tilt 0 0 0", "key N");
		// Key N sets the hilt to 15 about z; R is only checked not to throw.
		Near(15, Find("hilt").transform.eulerAngles.z, 0.1f);
		Run("key R");
	}

	[Fact]
	public void ChangesOfAccelerationSendSwingsAndHits()
	{
		StartMain();
		// The cool-down after the tap holds back a hit.
		Run("tap saber", "tilt 1 0 0", "wait 1");
		Assert.Equal(0, Calls("_SendHitSound()"));

		// Dropping x from 1 to 0 counts as a hit, and raising it from 0 to 0.4 as a swing.
		Run("wait 20", "tilt 0 0 0", "wait 1");
		Assert.Equal(1, Calls("_SendHitSound()"));
		Run("wait 20", "tilt 0.4 0 0", "wait 1");
		Assert.Equal(1, Calls("_SendSwingSound()"));

		// y falling by more than 0.22 plays the close animation first.
		Run("wait 20", "tilt 0.4 -0.3 0", "wait 1");
		Assert.Equal(2, Calls("_SendHitSound()"));
		Assert.True(Find("MySaber").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("anim_close_saber"));

		// With the saber off, x below -0.6 is a hit.
		Run("tap saber", "tilt -0.5 0 0", "wait 1");
		Assert.Equal(2, Calls("_SendHitSound()"));
		// Below -0.6 with the saber off, the hit is sent once.
		Run("tilt -0.7 0 0", "wait 1");
		Assert.Equal(3, Calls("_SendHitSound()"));
		// Held there it sends no more, until x comes back above -0.6 and drops again.
		Run("wait 5");
		Assert.Equal(3, Calls("_SendHitSound()"));
		Run("tilt -0.5 0 0", "wait 1", "tilt -0.7 0 0", "wait 1");
		Assert.Equal(4, Calls("_SendHitSound()"));
	}

	[Fact]
	public void EscapeSendsTheBackButton()
	{
		StartMain();
		Run("key Escape");
		// The main scene sends the back button with 0, and the store with 1.
		Assert.Equal(1, Calls("_DidPressedBackButton(0)"));
	}
}
