// The host's part: what Unity's scene and prefab files would hold, built in code with just the
// objects and components that the scripts look up by name.
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public static class Scenes
{
	/// <summary>
	/// The name Program.Start passes to Engine.LoadScene.
	/// </summary>
	public const string First = "ChooseSide";
	/// <summary>
	/// The weapon scene is laid out around this point: the camera, background, moves container and
	/// zones are all offsets from it.
	/// </summary>
	static readonly Vector3 weaponPosition = new Vector3(249.44f, 280.0f, -82.05745f);

	public static void Register()
	{
		// Each builder runs only when its scene is loaded by name. Loading a name not registered
		// here throws from Engine.LoadScene's dictionary lookup.
		Engine.RegisterScene(First, BuildChooseSide);
		Engine.RegisterScene("ViewController", BuildViewController);
		Engine.RegisterScene("CollectionStoreViewController", BuildStore);
		// RegisterPrefab runs the builder at once with the template flag set, so the object made
		// stays out of the scene and its scripts do not run.
		Engine.RegisterPrefab("MySaber", () => BuildSaber(false));
		Engine.RegisterPrefab("MySaberTriple", () => BuildSaber(true));
		Engine.RegisterPrefab("MySaberDual", BuildDualSaber);
		for (int i = 1; i <= 4; i++)
		{
			string name = "icc_" + i;
			// This lambda runs at once inside RegisterPrefab. Each icon gets a Rigidbody because
			// Engine.Triggers skips any pair where neither collider has one; without it, the icons
			// would pass through the trigger zones with no events.
			Engine.RegisterPrefab(name, () => { GameObject icon = Make(name, null, Vector3.zero); icon.AddComponent<BoxCollider>(); icon.AddComponent<Rigidbody>(); return icon; });
		}
		Engine.RegisterPrefab("ItemTitle", () => { GameObject title = Make("ItemTitle", null, Vector3.zero); title.AddComponent<TextMesh>(); return title; });
		Engine.RegisterPrefab("StoreCell", () =>
		{
			GameObject cell = Make("StoreCell", null, Vector3.zero);
			// The same Image is added to the cell and stored in Cell_store's imgv_background.
			cell.AddComponent<Cell_store>().imgv_background = cell.AddComponent<Image>();
			return cell;
		});
	}

	static GameObject Make(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		// Sets the parent first and then localPosition, so the offset is taken from the parent;
		// with no parent it is a world position.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	static GameObject MakeCollider(string name, GameObject parent, Vector3 localPosition, Vector3 size, bool isTrigger = false)
	{
		GameObject go = Make(name, parent, localPosition);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = isTrigger;
		return go;
	}

	static Camera MakeCamera(string name, Vector3 position, bool orthographic)
	{
		GameObject go = Make(name, null, position);
		// Tagged so that Camera.main, which Program.ScreenPoint uses, finds this camera.
		go.tag = "MainCamera";
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = orthographic;
		return camera;
	}

	static void BuildChooseSide()
	{
		MakeCamera("Main Camera", new Vector3(0, 0, -10), false);
		// Two tap targets either side of the centre, 10 units in front of the camera along z.
		MakeCollider("dark_side", null, new Vector3(-1.5f, 0, 0), new Vector3(2, 3, 1));
		MakeCollider("light_side", null, new Vector3(1.5f, 0, 0), new Vector3(2, 3, 1));
		Make("Selection", null, Vector3.zero).AddComponent<ChooseSelection>();
	}

	static void BuildViewController()
	{
		// The camera sits 10 units back on z from weaponPosition and faces it along +z.
		Camera camera = MakeCamera("Background Camera", weaponPosition + new Vector3(0, 0, -10), false);
		Make("ContainerWeapon", null, Vector3.zero);
		Make("Background", null, weaponPosition + new Vector3(0, 0, 20));
		Make("MovesController", null, Vector3.zero).AddComponent<MovesController>();
		Make("MovesContainer", null, weaponPosition + new Vector3(0, -10, 4));

		// The buttons are children, so their offsets are taken from (249.44, 277, -84.05745).
		GameObject buttons = Make("MovesButtonsController", null, weaponPosition + new Vector3(0, -3, -2));
		MakeCollider("Shield_blue", buttons, new Vector3(-2.5f, 0, 0), Vector3.one);
		MakeCollider("Shield_red", buttons, new Vector3(2.5f, 0, 0), Vector3.one);
		MakeCollider("Shield_green", buttons, new Vector3(-1.5f, -0.5f, 0), Vector3.one);
		MakeCollider("Shield_yellow", buttons, new Vector3(1.5f, -0.5f, 0), Vector3.one);

		// The icons fall from 10 above MovesContainer through the perfect zone, then the close zone.
		GameObject perfect = MakeCollider("move_perfect_zone", null, weaponPosition + new Vector3(0, -2.5f, 4), new Vector3(4, 1, 1), true);
		perfect.AddComponent<MoveCollisionPerfect>();
		// Each zone is a child 2 below the one before, so in world space perfect is at y 277.5,
		// close at 275.5 and lost at 273.5. All three are 4 wide and 1 tall.
		GameObject close = MakeCollider("move_close_zone", perfect, new Vector3(0, -2, 0), new Vector3(4, 1, 1), true);
		close.AddComponent<MoveCollisionClose>();
		MakeCollider("move_lost_zone", close, new Vector3(0, -2, 0), new Vector3(4, 1, 1), true).AddComponent<CollisionHandler_easy>();

		// Added last because AddComponent on an active object calls Awake and OnEnable at once.
		// Every object built above must already exist for any lookups made there.
		camera.gameObject.AddComponent<init_ViewController>();
	}

	static void BuildStore()
	{
		Camera camera = MakeCamera("Main Camera", new Vector3(0, 0, -10), true);
		// Half the view height in world units, so the view shows 10 units from top to bottom.
		camera.orthographicSize = 5;
		Make("HiltsPlaceholder", null, Vector3.zero);
		Make("CollectionStore", null, Vector3.zero).AddComponent<CollectionStoreViewController>();

		// The list store: three cells from the pool.
		SimpleObjectPool pool = Make("StorePool", null, new Vector3(0, 0, 50)).AddComponent<SimpleObjectPool>();
		pool.prefab = (GameObject)Resources.Load("StoreCell");
		// The pool and items are set after AddComponent has woken the list. Its Start, which runs
		// in the next frame, already sees them.
		scrollList_store list = Make("StoreList", null, Vector3.zero).AddComponent<scrollList_store>();
		list.objectPool = pool;
		list.storeItemList = new List<StoreItem> { new StoreItem(), new StoreItem(), new StoreItem() };
	}

	// The blade: "blade" holding "trail" and "plasma".
	static void MakeBlade(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject blade = Make(name, parent, localPosition);
		// A y scale of 0 flattens the blade, along with the trail and plasma under it.
		blade.transform.localScale = new Vector3(1, 0, 1);
		GameObject trail = Make("trail", blade, Vector3.zero);
		// saberTrail still sets this renderer's colour every frame while the renderer is disabled.
		trail.AddComponent<MeshRenderer>().enabled = false;
		trail.AddComponent<saberTrail>();
		Make("plasma", blade, Vector3.zero).AddComponent<MeshRenderer>();
	}

	static GameObject MakeWeapon()
	{
		// Every variant's root is named MySaber, whatever prefab name it is registered under.
		GameObject root = new GameObject("MySaber");
		root.AddComponent<AccelerometerInput>();
		root.AddComponent<Animator>();
		root.AddComponent<AudioSource>();
		Make("hilt", root, Vector3.zero);
		return root;
	}

	static GameObject MakeGlow(string name, GameObject parent, string tag = "Untagged")
	{
		// Glows sit 1.5 up, where the single saber's collider is centred.
		GameObject glow = Make(name, parent, new Vector3(0, 1.5f, 0));
		glow.tag = tag;
		glow.AddComponent<ParticleSystem>();
		return glow;
	}

	static GameObject BuildSaber(bool triple)
	{
		GameObject root = MakeWeapon();
		// 3 tall and centred 1.5 up, so the collider spans local y 0 to 3 from the root.
		GameObject saber = MakeCollider("saber", root, new Vector3(0, 1.5f, 0), new Vector3(0.4f, 3, 0.4f));
		saber.tag = "saber";
		saber.AddComponent<saberScript2>();
		MakeBlade("blade", saber, Vector3.zero);
		MakeGlow("LaserSwordBladeGlow", root);
		MakeCollider("RotatingPath", root, new Vector3(0, -1, 0), new Vector3(2, 0.5f, 0.4f));
		if (triple)
		{
			MakeGlow("LaserSwordBladeGlowLeft", root);
			MakeGlow("LaserSwordBladeGlowRight", root);
			// These two carry tags of their own and can be found by tag; the other glows keep
			// Untagged.
			MakeGlow("Lightning", root, "Lightning");
			MakeGlow("Secondary_glow", root, "Secondary_glow");
		}
		return root;
	}

	static GameObject BuildDualSaber()
	{
		GameObject root = MakeWeapon();
		// One collider, 4 tall and centred on the root, covers both blades from y -2 to 2.
		GameObject saber = MakeCollider("saber", root, Vector3.zero, new Vector3(0.4f, 4, 0.4f));
		saber.tag = "saber";
		saber.AddComponent<saberScript2>();
		// The two blades hang from Saber_top and Saber_bottom at local y 1 and -1; the second
		// blade is named "blade (1)".
		MakeBlade("blade", Make("Saber_top", saber, new Vector3(0, 1, 0)), Vector3.zero);
		MakeBlade("blade (1)", Make("Saber_bottom", saber, new Vector3(0, -1, 0)), Vector3.zero);
		MakeGlow("LaserSwordBladeGlow", root);
		MakeGlow("LaserSwordBladeGlow (1)", root);
		// RotatingPath sits at -2.5 here, against -1 in BuildSaber, which puts it below the 4-tall
		// collider's bottom edge at -2.
		MakeCollider("RotatingPath", root, new Vector3(0, -2.5f, 0), new Vector3(2, 0.5f, 0.4f));
		return root;
	}
}
