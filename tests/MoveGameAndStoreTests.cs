/*
 * Plays the move mini-game and the hilt store through Program commands. Key F starts or stops the
 * game; icons fall inside MovesContainer, and the score is read from
 * MoveCollisionPerfect.roundScore on the perfect zone. Store tests open the store from the main
 * scene and inspect the cells under HiltsPlaceholder, their Pro only markers, and the calls and
 * PlayerPrefs a tap or a drag produces.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MoveGameAndStoreTests : GameTest
{
	/// <summary>
	/// Maps each icon clone's name to the colour of the shield that matches it.
	/// </summary>
	static readonly Dictionary<string, string> shieldOf = new Dictionary<string, string>
	{
		{ "icc_1(Clone)", "blue" }, { "icc_2(Clone)", "red" }, { "icc_3(Clone)", "green" }, { "icc_4(Clone)", "yellow" }
	};

	static Transform[] Icons()
	{
		return Find("MovesContainer").transform.Cast<Transform>().ToArray();
	}

	/// <summary>Runs frames until an icon is in the perfect zone, and gives it.</summary>
	static GameObject IconInPerfectZone()
	{
		// Waits at most 600 frames for an icon's bounds to meet the zone, then three more, and
		// fails with a message rather than returning null.
		Bounds zone = Find("move_perfect_zone").GetComponent<Collider>().bounds;
		for (int i = 0; i < 600; i++)
		{
			Engine.Frame();
			Transform icon = Icons().FirstOrDefault(t => t.GetComponent<Collider>().bounds.Intersects(zone));
			if (icon != null) { Engine.Frames(3); return icon.gameObject; }
		}
		throw new Xunit.Sdk.XunitException("no icon reached the perfect zone");
	}

	static int Score()
	{
		return Find("move_perfect_zone").GetComponent<MoveCollisionPerfect>().roundScore;
	}

	[Fact]
	public void TheMoveGameScoresShieldTapsOnIconsInThePerfectZone()
	{
		StartMain();
		Assert.Null(Find("Shield_blue"));
		Run("key F");
		Assert.NotNull(Find("Shield_blue"));
		// Tapping with no icon in the zone leaves the score at 0 but still sends a hit sound.
		Run("tap Shield_blue");
		Assert.Equal(0, Score());
		Assert.Equal(1, Calls("_SendHitSound()"));

		GameObject icon = IconInPerfectZone();
		string colour = shieldOf[icon.name];
		// The matching shield destroys the icon, adds 30 and plays the animation for that colour.
		Run("tap Shield_" + colour, "wait 2");
		Assert.True(icon == null);
		Assert.Equal(30, Score());
		Assert.Equal(1, Calls("_SendMoveButtonPressed(" + colour + ")"));
		Assert.Equal(1, Calls("_SendBackScore(30)"));
		Assert.True(Find("MySaber").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(
			new Dictionary<string, string> { { "blue", "anim_move_left" }, { "red", "anim_move_right" }, { "green", "anim_close_saber" }, { "yellow", "anim_close_saber_reversed" } }[colour]));

		icon = IconInPerfectZone();
		string wrong = shieldOf.Values.First(c => c != shieldOf[icon.name]);
		Run("tap Shield_" + wrong, "wait 2");
		// The wrong shield takes the score from 30 back to 0, a loss of 30.
		Assert.Equal(0, Score());
		Assert.Equal(1, Calls("_SendBackScore(0)"));

		// An icon that reaches the close zone is destroyed and costs 30.
		icon = IconInPerfectZone();
		// Waits up to 300 frames for the icon to be destroyed on reaching the close zone, which
		// takes the score from 0 to -30.
		for (int i = 0; i < 300 && icon != null; i++) Engine.Frame();
		Assert.True(icon == null);
		Assert.Equal(-30, Score());
		Assert.Equal(1, Calls("_SendBackScore(-30)"));

		// A second F clears the icons and resets the score to 0.
		Run("key F");
		Assert.Empty(Icons());
		Assert.Equal(0, Score());
	}

	[Fact]
	public void AShieldTapFindsThePerfectZoneHiddenWhileTheSceneStarted()
	{
		Program.Start();
		Run("tap dark_side");
		GameObject zone = Find("move_perfect_zone");
		// The zone is inactive during the scene's first frame, yet after it is reactivated a
		// shield tap still finds it.
		zone.SetActive(false);
		Run("wait 1");
		zone.SetActive(true);
		Run("key F", "wait 2", "tap Shield_blue");
		Assert.Equal(1, Calls("_SendHitSound()"));
	}

	[Fact]
	public void TheIconsFallFasterAndTheSpeedIsReported()
	{
		StartMain();
		Run("key F", "wait 2");
		// The speed is reported as -1 at the start and as -2 after 640 more frames, when every
		// icon falls faster than 2 and stays within 1.5 of the centre in x.
		Assert.Equal(1, Calls("_SendBackSpeed(-1)"));
		Run("wait 640");
		Assert.Equal(1, Calls("_SendBackSpeed(-2)"));
		Assert.All(Icons(), t => Assert.True(t.GetComponent<Rigidbody>().velocity.y < -2));
		Assert.All(Icons(), t => Assert.InRange(t.localPosition.x, -1.5f, 1.5f));
	}

	static Transform[] Cells()
	{
		return Find("HiltsPlaceholder").transform.Cast<Transform>().ToArray();
	}

	static void OpenStore()
	{
		StartMain();
		Run("store");
	}

	[Fact]
	public void TheStoreShowsEveryHiltWithTitlesAndBadgesSpinning()
	{
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		OpenStore();
		// Nine cells match the nine hilts of type 1 the database returns; the deleted h114 has
		// none.
		Assert.Equal(9, Cells().Length);
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), Find("h111").transform.localScale);
		Assert.Null(Find("h114"));
		// h100 and h101 share a row, and h102's title is empty while h100's is Graflex.
		Assert.Equal(Find("h100").transform.parent.position.y, Find("h101").transform.parent.position.y);
		Assert.Equal("", Find("h102").transform.parent.parent.parent.GetComponentsInChildren<TextMesh>()[0].text);
		Assert.Equal("Graflex", Find("h100").transform.parent.parent.parent.GetComponentsInChildren<TextMesh>()[0].text);
		Assert.Equal(4, Cells().Count(c => c.Find("Pro only") != null));
		Run("wait 30");
		Assert.True(Find("h100").transform.parent.parent.localRotation.eulerAngles.y > 1);
	}

	[Fact]
	public void ADragScrollsTheHiltsWithinTheirBoundsAndSelectsNothing()
	{
		OpenStore();
		Run("drag h101 0 300");
		// A 300-pixel drag moves the grid 1.5625 units; drags past the ends clamp it to 0 and
		// 14.5, and no drag selects a hilt.
		Near(1.5625f, Find("HiltsPlaceholder").transform.position.y, 0.01f);
		Run("drag h101 0 -3000");
		Assert.Equal(0, Find("HiltsPlaceholder").transform.position.y);
		Run("drag h101 0 9000");
		Assert.Equal(14.5f, Find("HiltsPlaceholder").transform.position.y);
		Assert.DoesNotContain(Engine.ActivityCalls, c => c.Contains("_SendDidSelectStoreItem"));
		Assert.Equal("h102", PlayerPrefs.GetString("hiltID"));
	}

	[Fact]
	public void TappingAFreeHiltSelectsItAndBuildsItsWeapon()
	{
		OpenStore();
		// A free hilt is selected, saved and built: h105 brings its Saber_top.
		Run("tap h105", "wait 1");
		Assert.Equal(1, Calls("_SendDidSelectStoreItem(h105)"));
		Assert.Equal("h105", PlayerPrefs.GetString("hiltID"));
		Assert.NotNull(Find("Saber_top"));
	}

	[Fact]
	public void ARateHiltUnlocksByRatingAndAProHiltStaysLocked()
	{
		OpenStore();
		// Tapping h104 rates the app, which removes two of the four Pro only markers.
		Run("tap h104");
		Assert.Equal(1, PlayerPrefs.GetInt("hasRated"));
		Assert.Equal(1, Calls("_SendDidTapOnRate()"));
		Assert.Equal(2, Cells().Count(c => c.Find("Pro only") != null));

		// A Pro hilt only asks for the Pro version; clicking it neither selects it nor leaves the
		// store.
		Run("tap h108");
		Assert.Equal(1, Calls("_SendDidTapOnProVersion()"));
		Run("click h108");
		Assert.Equal("h102", PlayerPrefs.GetString("hiltID"));
		Assert.NotNull(Find("HiltsPlaceholder"));

		Run("tap h104");
		Assert.Equal(1, Calls("_SendDidSelectStoreItem(h104)"));
		Assert.Equal("h104", PlayerPrefs.GetString("hiltID"));
	}

	[Fact]
	public void TheActivitysStatusesRebuildTheGrid()
	{
		OpenStore();
		GameObject store = Find("CollectionStore");
		// Pro status leaves two markers, and rate status "2" removes all of them while keeping the
		// nine cells.
		store.SendMessage("setInAppStatus", "1");
		Run("wait 1");
		Assert.Equal(2, Cells().Count(c => c.Find("Pro only") != null));
		store.SendMessage("setRateAppStatus", "2");
		Run("wait 1");
		Assert.Equal(9, Cells().Length);
		Assert.DoesNotContain(Cells(), c => c.Find("Pro only") != null);

		Run("key Escape");
		Assert.Equal(1, Calls("_DidPressedBackButton(1)"));
		// Clicking a hilt in the store selects it and returns to the main scene.
		Run("click h111");
		Assert.Equal("h111", PlayerPrefs.GetString("hiltID"));
		Assert.NotNull(Find("Background Camera"));
	}

	[Fact]
	public void TheListStoreMakesACellFromThePoolForEachItem()
	{
		OpenStore();
		Transform pool = Find("StorePool").transform;
		// The pool holds three cells, each showing the checked sprite, and a refresh followed by
		// one frame keeps three.
		Assert.Equal(3, pool.childCount);
		Assert.All(pool.Cast<Transform>(), c => Assert.Equal("Sprites/storeItem_checked", c.GetComponent<Image>().sprite.name));

		// Refreshing keeps one cell an item.
		Find("StoreList").GetComponent<scrollList_store>().RefreshDisplay();
		Run("wait 1");
		Assert.Equal(3, pool.childCount);
	}
}
