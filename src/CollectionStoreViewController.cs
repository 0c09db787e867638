using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Globalization;

using FS.Handlers;

public class CollectionStoreViewController : MonoBehaviour {

	private bool scrolling;

	private  FSScrollController scrollController;

	static string classToCallAndroid = "melnobex.io.lightsaber3d.MainActivity";

	//animates all the visible objects
	private int spinSpeed = 30;

	[DllImport ("__Internal")]
	private static extern void _SendDidTapOnRate();
	
	[DllImport ("__Internal")]
	private static extern void _SendDidTapOnProVersion();

	[DllImport ("__Internal")]
	private static extern void _SendDidSelectStoreItem(string objid);

	void Awake()
	{
		// Scrolling moves the placeholder, so every hilt must be parented under it; this runs in
		// Awake so the controller exists before Start builds the grid.
		scrollController = GameObject.Find("HiltsPlaceholder").AddComponent<FSScrollController>();
		scrollController.contentHeight = 14.5f;
		scrollController.viewHeight = 0;
	}
	
	// Use this for initialization
	void Start ()
	{
		go_placeholder = GameObject.Find("HiltsPlaceholder");

		initCarouselItems();

		go_placeholder.transform.position = new Vector3(0,0,go_placeholder.transform.position.z); //center for current hilt
	}
	
	#region PURCHASE PRODUCT CALLBACKS
	private void setRateAppStatus(string str)
	{
	
		// Only "2" grants the rating unlock; null or any other value resets it to 0. The grid is
		// then rebuilt so badges match the new flag.
		if(str != null && str.Equals("2"))
		{
			PlayerPrefs.SetInt("hasRated", 1);
		}
		else
		{
			PlayerPrefs.SetInt("hasRated", 0);
		}
		
		PlayerPrefs.Save();

		Debug.Log("Did set rate version: " + str);
		removeAllCarouselItems();
		initCarouselItems();
	}
	
	private void setInAppStatus(string str)
	{
		// Only "1" marks the pro version; anything else, null included, clears it.
		if(str != null && str.Equals("1")) // if at least one product is purchased
		{
			PlayerPrefs.SetInt("isProVersion", 1);
		}
		else
		{
			PlayerPrefs.SetInt("isProVersion", 0);
		}
		
		PlayerPrefs.Save();

		Debug.Log("Did set pro version: " + str);
		removeAllCarouselItems();
		initCarouselItems();
		
	}
	#endregion

	private void removeAllCarouselItems()
	{
		// Destroy takes effect at the end of the frame, so the old items are still present while
		// initCarouselItems adds the new ones.
		foreach (Transform child in go_placeholder.transform)
		{
			Destroy(child.gameObject);
		}
	}

	//Create items for different positions of Carousel
	private void initCarouselItems()
	{
		arr_items = DBWrapper.Instance.getStoreItemsForType(1);

		float number_items = arr_items.Count;
		float items_per_row = 2;
		// Floored, so with an odd item count the last half-row is not counted; rows is not used
		// below.
		int rows = (int)Mathf.Floor(number_items/items_per_row); //number of rows

		float cameraScreenHeight = 2.0f * Camera.main.orthographicSize;
		float cameraScreenWidth = cameraScreenHeight * Camera.main.aspect;
		// Each of the two columns gets half the visible width. Example: orthographicSize 5 and
		// aspect 0.5 give height 10, width 5, column 2.5, first centre x = -1.25.
		float overAllWidth = cameraScreenWidth/items_per_row;

		float initialX = -cameraScreenWidth/2 + overAllWidth/2;
		float initialY = cameraScreenHeight/2 - overAllWidth/2; //maximum top

		//decreaseing from max y: 
		float currentY = initialY;
		//increasint from initialX:
		float currentX = 0;

		// Row pitch is two thirds of column width over aspect, e.g. 2.5 / 0.5 * 2/3 ≈ 3.33 units;
		// the first row moves down only half of that.
		float itemSpaceSpacingHeight = (overAllWidth/Camera.main.aspect)*2/3;

		for (int x = 0; x < number_items; x++) {

			// An even index starts a new row at the left column; an odd index moves one column
			// right.
			if( x % items_per_row == 0)
			{
				if(x != 0)
				{
					currentY -= itemSpaceSpacingHeight;
				}
				else
				{
					currentY -= itemSpaceSpacingHeight/2; //reset currentY to new calculated value
				}
				currentX = initialX; //next line
			}
			else
			{
				currentX += overAllWidth;//next row
			}

			ItemObject objInfo = arr_items[x];

			GameObject go_newhilt = (GameObject)Instantiate(Resources.Load(objInfo.objectName));

			// Nesting is placeholder > evsObject > collisionGo > colliderGo > hilt. The taps in
			// Update depend on this: the collider object's first child is the hilt, whose name is
			// the objectId.
			GameObject collisionGo = new GameObject();
			GameObject evsObject = new GameObject();

			Vector3 scaleHilt = getVector3FromString(objInfo.objectScale);
			go_newhilt.transform.localScale = scaleHilt;


			// The object id becomes the name so a tapped hilt can be mapped back to its DB row
			// through getObjectStatus.
			go_newhilt.name = objInfo.objectId;

			Debug.Log("Camera Width " + cameraScreenWidth);
			Debug.Log("icsss: " + currentX);
			collisionGo.transform.position = new Vector3(currentX, currentY,0);
			evsObject.transform.position = new Vector3(currentX, currentY,0);

			evsObject.transform.parent = go_placeholder.transform;

			collisionGo.transform.parent = evsObject.transform;


			GameObject colliderGo = new GameObject();
			go_newhilt.transform.parent = colliderGo.transform;

			colliderGo.transform.parent = collisionGo.transform;

			colliderGo.transform.localPosition = Vector3.zero;
			// The 30° tilt is applied to the collider parent, so the BoxCollider added next, and
			// its hit area, tilt with it.
			colliderGo.transform.Rotate(new Vector3(30,0,0));

			colliderGo.AddComponent<BoxCollider>();
			GameObject go_itemTitle = (GameObject)Instantiate(Resources.Load("ItemTitle"));
			TextMesh item_title = go_itemTitle.GetComponent<TextMesh>();
			if(!objInfo.displayName.Equals("default"))
			{
				item_title.text = objInfo.displayName;
			}
			else
			{
				item_title.text = string.Empty;
			}
			item_title.color = Color.white;
			
			item_title.transform.parent = evsObject.transform;

			item_title.transform.position = new Vector3(currentX, currentY - 0.5f, 0);


			// Status 1 means pro-only and status 2 means unlocked by rating; a badge is shown only
			// while that unlock is still missing.
			if(objInfo.availabilityStatus == 1 && PlayerPrefs.GetInt("isProVersion") == 0)
			{
				Sprite sprt = Resources.Load("btn_unlock_green",typeof(Sprite)) as Sprite;
				GameObject go_proImage = new GameObject();
				SpriteRenderer backgroundSprite = go_proImage.AddComponent(typeof(SpriteRenderer)) as SpriteRenderer;
				backgroundSprite.sprite = sprt;
				go_proImage.name = "Pro only";
				go_proImage.transform.parent = evsObject.transform;
				go_proImage.transform.localScale = new Vector3(0.13f,0.13f,0.13f);
				go_proImage.transform.position = new Vector3(currentX - 0.41f,currentY+0.70f, -0.40f);
				go_proImage.transform.Rotate(new Vector3(0,0,35));
			}
			if(objInfo.availabilityStatus == 2 && PlayerPrefs.GetInt("hasRated") == 0)
			{
				Sprite sprt = Resources.Load("btn_rate_green",typeof(Sprite)) as Sprite;
				GameObject go_proImage = new GameObject();
				SpriteRenderer backgroundSprite = go_proImage.AddComponent(typeof(SpriteRenderer)) as SpriteRenderer;
				backgroundSprite.sprite = sprt;
				go_proImage.name = "Pro only";
				go_proImage.transform.parent = evsObject.transform;
				go_proImage.transform.localScale = new Vector3(0.13f,0.13f,0.13f);
				go_proImage.transform.position = new Vector3(currentX - 0.41f,currentY+0.70f, -0.40f);
				go_proImage.transform.Rotate(new Vector3(0,0,35));
			}

			// Hand-tuned offsets for particular models, several scaled by the hilt's own scale, so
			// each one sits centred in its cell.
			if(objInfo.objectId.Equals("h100"))
			{
				go_newhilt.transform.localPosition =  new Vector3(0,4.5f * go_newhilt.transform.localScale.y,0);
			}
			else if (objInfo.objectId.Equals("h101"))
			{
				go_newhilt.transform.localPosition =  new Vector3(0,0.01f * go_newhilt.transform.localScale.y,0);
			}
			else if (objInfo.objectId.Equals("h111"))
			{
				go_newhilt.transform.localPosition =  new Vector3(0.94f * go_newhilt.transform.localScale.x,-0.50f * go_newhilt.transform.localScale.y,-0.02f * go_newhilt.transform.localScale.z);
			}
			else if (objInfo.objectId.Equals("h113"))
			{
				go_newhilt.transform.localPosition =  new Vector3(0.94f * go_newhilt.transform.localScale.x,-0.57f * go_newhilt.transform.localScale.y,-0.02f * go_newhilt.transform.localScale.z);
			}
			else if (objInfo.objectId.Equals("h108"))
			{
				go_newhilt.transform.localPosition =  new Vector3(0,-0.3f,0);
			}
			else if (objInfo.objectId.Equals("h114"))
			{
				go_newhilt.transform.localPosition =  new Vector3(0,-0.4f,0);
			}
			else if (objInfo.objectId.Equals("h110"))
			{
				go_newhilt.transform.localPosition =  new Vector3(0,-0.34f,0.11f);
			}
			else if (objInfo.objectId.Equals("h104"))
			{
				go_newhilt.transform.localPosition =  new Vector3(0,0.15f,0.11f);
			}
			else if (objInfo.objectId.Equals("h102"))
			{
				go_newhilt.transform.localPosition =  new Vector3(0,-0.25f,0.11f);
			}
			else
			{
				go_newhilt.transform.localPosition = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// Expects "x,y,z" with at least three parts and point decimals; fewer gives a unit scale. A
	/// malformed number makes float.Parse throw.
	/// </summary>
	public Vector3 getVector3FromString(string str)
	{
		string[] arr = str.Split(',');
		if(arr.Length > 2)
		{
			Vector3 vect = new Vector3(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture), float.Parse(arr[2], CultureInfo.InvariantCulture));
			return vect;
		}

		return Vector3.one;
	}


#region Scrolling in next level (less performance intensive)
	private GameObject go_placeholder;

	/// <summary>
	/// Linear search by id; returns null when nothing matches or the list has not been loaded.
	/// </summary>
	private ItemObject getObjectStatus(string objID)
	{
		if(arr_items != null)
		{
			foreach(ItemObject obj in arr_items)
			{
				if(obj.objectId.Equals(objID))
				{
					return obj;
				}
			}
		}
		return null;
	}

	private List<ItemObject> arr_items;
	
	private void doBackToMainController()
	{
		Application.LoadLevel("ViewController");
	}

	void Update ()
	{

		//Back button Android detection
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Every Escape press goes to the Android activity through its static "ctx"; this needs
			// a Java class that only exists on Android.
			using (AndroidJavaClass cls_Activity = new AndroidJavaClass(classToCallAndroid))
			{
				using (AndroidJavaObject obj_Activity = cls_Activity.GetStatic<AndroidJavaObject>("ctx"))
				{
					obj_Activity.Call("_DidPressedBackButton", "1");
				}
			}
		}

		//continue updating each object to rotate
		float t = Time.timeSinceLevelLoad;

		foreach (Transform child in go_placeholder.transform){

			// Matches only unnamed wrapper objects. An inner child is spun only if it has the same
			// default name, so the labels and badges stay still.
			if(child.name.Equals("New Game Object"))
			{
				foreach(Transform innerChild in child)
				{
					if(child.name.Equals(innerChild.name))
					{
						Vector3 spinningPower = new Vector3(0,spinSpeed*Time.deltaTime,0);
						innerChild.Rotate(spinningPower);
					}
				}
			}
		}

		// Taps are ignored while a scroll gesture is in progress, so a drag that ends over a hilt
		// does not select it.
		scrolling = scrollController.ScrollController();
		if(!scrolling)
		{
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					Ray finger_ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
					RaycastHit finger_hit;
					if(Physics.Raycast(finger_ray, out finger_hit)){

						// Only the unnamed collider objects are selectable. objInfo is used
						// without a null check, so every hilt name must exist in arr_items.
						if(finger_hit.collider.gameObject.name.Equals("New Game Object"))
						{
							if(finger_hit.collider.gameObject.name.Equals("New Game Object"))
							{
								Debug.Log("did Select item");
								Transform GoItem = finger_hit.collider.gameObject.transform.GetChild(0);
								string objName = GoItem.gameObject.name;
								ItemObject objInfo = getObjectStatus(objName);
								
								// Free items, pro items with pro, and rate items after rating are
								// all selected. && binds tighter than ||, so the grouping works as
								// written.
								if(objInfo.availabilityStatus == 0 ||

								   (objInfo.availabilityStatus == 1 && PlayerPrefs.GetInt("isProVersion") == 1 ||
								    objInfo.availabilityStatus == 2 && PlayerPrefs.GetInt("hasRated") == 1))
								{
									Debug.Log("should send method");
									#if UNITY_IOS
									_SendDidSelectStoreItem(objName);
									#endif
									#if UNITY_ANDROID
									using (AndroidJavaClass cls_Activity = new AndroidJavaClass(classToCallAndroid))
									{
										using (AndroidJavaObject obj_Activity = cls_Activity.GetStatic<AndroidJavaObject>("ctx"))
										{
											obj_Activity.Call("_SendDidSelectStoreItem", objName);
										}
									}
									#endif

									//send identifier of product 
									PlayerPrefs.SetString("hiltID", objName);
									PlayerPrefs.Save();
									Application.LoadLevel("ViewController");

								}
								else if(objInfo.availabilityStatus == 2 && PlayerPrefs.GetInt("hasRated") == 0)
								{
									//send callback on to rate product
									//reward for rating
									setRateAppStatus("2");

									Debug.Log("should send method");
									#if UNITY_IOS
									_SendDidTapOnRate();
									#endif
									#if UNITY_ANDROID
									using (AndroidJavaClass cls_Activity = new AndroidJavaClass(classToCallAndroid))
									{
										using (AndroidJavaObject obj_Activity = cls_Activity.GetStatic<AndroidJavaObject>("ctx"))
										{
											obj_Activity.Call("_SendDidTapOnRate");
										}
									}
									#endif
								}
								else
								{
									Debug.Log("should send method");
									#if UNITY_IOS
									_SendDidTapOnProVersion();
									#endif
									#if UNITY_ANDROID
									using (AndroidJavaClass cls_Activity = new AndroidJavaClass(classToCallAndroid))
									{
										using (AndroidJavaObject obj_Activity = cls_Activity.GetStatic<AndroidJavaObject>("ctx"))
										{
											obj_Activity.Call("_SendDidTapOnProVersion");
										}
									}
									#endif
								}
							}
						}
					}
				}
			}
			else if(Input.GetMouseButtonUp(0))
			{
				Ray finger_ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit finger_hit;
				if(Physics.Raycast(finger_ray, out finger_hit, Mathf.Infinity)){
					
					if(finger_hit.collider.gameObject.name.Equals("New Game Object"))
					{
						Debug.Log("did Select item");
						Transform GoItem = finger_hit.collider.gameObject.transform.GetChild(0);
						string objName = GoItem.gameObject.name;
						ItemObject objInfo = getObjectStatus(objName);
						
						// The mouse path grants every locked item with pro only and ignores
						// hasRated; otherwise it asks the host for the pro version.
						if(objInfo.availabilityStatus == 0 ||
						   objInfo.availabilityStatus > 0 && PlayerPrefs.GetInt("isProVersion") == 1)
						{		
							//send identifier of product 
							PlayerPrefs.SetString("hiltID", objName);
							PlayerPrefs.Save();
							Application.LoadLevel("ViewController");
						}
						else
						{
							#if UNITY_IOS
							_SendDidTapOnProVersion();
							#endif
							#if UNITY_ANDROID
							using (AndroidJavaClass cls_Activity = new AndroidJavaClass(classToCallAndroid))
							{
								using (AndroidJavaObject obj_Activity = cls_Activity.GetStatic<AndroidJavaObject>("ctx"))
								{
									obj_Activity.Call("_SendDidTapOnProVersion");
								}
							}
							#endif
						}
					}
				}
			}
			else if(Input.GetMouseButtonDown(0))
			{
				Ray finger_ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit finger_hit;
				if(Physics.Raycast(finger_ray, out finger_hit, Mathf.Infinity))
				{
					if(finger_hit.collider.gameObject.name.Equals("HiltsPlaceholder"))
					{
						Debug.Log("Mouse down on gameobject");
					}
				}
			}
		}
		else
		{
			Debug.Log("Scrolling");
		}

	}

	/// <summary>
	/// Scales the sprite to fill the screen width, and keeps the aspect ratio by using the same
	/// factor for y. An alignPosition of 1 pins its top edge to the top of the screen.
	/// </summary>
	void makeRendererFitWidth(SpriteRenderer sr, int alignPosition)
	{
		if (sr == null) { return; }
		
		sr.sprite.texture.filterMode = FilterMode.Point;
		
		// Get the width and height of the sprite (in pixels)
		float width = sr.sprite.bounds.size.x;
		float height = sr.sprite.bounds.size.y;
		Debug.Log("width: "+width);
		// Find the height of the screen (in Unity Units)
		float worldScreenHeight = Camera.main.orthographicSize * 2f;
		
		// Find the width of the screen (in Unity Units)
		float worldScreenWidth = (worldScreenHeight / Screen.height) * Screen.width;
		
		
		// Set the transform's local scale
		sr.transform.localScale = new Vector3(
			1f * (worldScreenWidth / width),
			1f * (worldScreenWidth / width),
			1f);
		Debug.Log("Local scale "+sr.transform.localScale);

		if(alignPosition == 1)
			sr.transform.position = new Vector3(0, (worldScreenHeight/2) - ((height*sr.transform.localScale.y)/2),2);

	}


	#endregion
}
