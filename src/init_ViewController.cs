using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Runtime.InteropServices;
using System.Globalization;

/// <summary>
/// Rebuilds the weapon, blade colour and backdrop from the choices saved in PlayerPrefs, and sends
/// the store item list to the Android host.
/// </summary>
public class init_ViewController : MonoBehaviour {

    private ItemObject  current_hilt;
    public ItemObject   current_saber;
    private ItemObject  current_background;
    private ItemObject  current_sound;
    private saberTrail  js_saber_trail;

    [DllImport("__Internal", EntryPoint = "_GetListOfItems")]
    private static extern void _GetListOfItems(string str_items);

    // Use this for initialization
    void Start() {
        Debug.Log("Scene loaded");
        // An empty or unknown hilt ID falls through to the single-blade prefab.
        string hiltID = PlayerPrefs.GetString("hiltID");

        if (hiltID.Equals("h105"))
        {
            GameObject old_saber = GameObject.Find("MySaber");
            GameObject dual_saber = (GameObject)Instantiate(Resources.Load("MySaberDual"));
            dual_saber.transform.position = new Vector3(249.44f, 280.0f, -82.05745f);

            //destroy the old one
            Destroy(old_saber);

            // selectItem finds the weapon and its parent by the name "MySaber", so each prefab is
            // renamed after it is created.
            dual_saber.name = "MySaber";
        }else
            if (hiltID.Equals("h110"))
        {
            GameObject old_saber = GameObject.Find("MySaber");
            GameObject triple_saber = (GameObject)Instantiate(Resources.Load("MySaberTriple"));
                // Unlike the dual prefab, the triple and single prefabs are placed in local space
                // under ContainerWeapon.
                triple_saber.transform.parent = GameObject.Find("ContainerWeapon").transform; 
                triple_saber.transform.localPosition = new Vector3(249.44f, 280.0f, -82.05745f);

            //destroy the old one
            Destroy(old_saber);

            //naming it
            triple_saber.name = "MySaber";
        }
        else
        {
            GameObject single_saber = (GameObject)Instantiate(Resources.Load("MySaber"));
            single_saber.transform.parent = GameObject.Find("ContainerWeapon").transform;
            single_saber.transform.localPosition = new Vector3(249.44f, 280.0f, -82.05745f);

            single_saber.name = "MySaber";
        }



        // Runs after the weapon prefab exists, because hilt selection looks up the object named
        // "MySaber".
        getSelectedItems();


        native_getAllStoreObjects();

        Debug.Log("Finished showing");
    }

    private void sendStoreObjectsToNative()
    {
        native_getAllStoreObjects();
    }

    void setInAppStatus(string str)
    {
        // Only the exact string "1" turns the pro flag on; null or any other value sets it to 0.
        if (str != null && str.Equals("1"))
        {
            PlayerPrefs.SetInt("isProVersion", 1);
        }
        else {
            PlayerPrefs.SetInt("isProVersion", 0);
        }

        // Saved at once, so the status survives even if the app is killed before a normal quit.
        PlayerPrefs.Save();

        Debug.Log("Did set pro version: "+str);
    }
    public void ShowStore(){
        Application.LoadLevel("CollectionStoreViewController");
    }

    public void didChangeSelectedObject(string str)
    {
        // Expected format is "id|||type", for example "s100|||2". Parts after the second are
        // ignored.
        string[] split_arr = str.Split(new string[] { "|||" }, System.StringSplitOptions.None);

        //make sure the split exists and that it works
        if(split_arr.Length > 1)
        {
            string item_id = split_arr[0], item_type = split_arr[1];
            Debug.Log("Selected item: s1: "+ item_id + " s2: " + item_type);

            Debug.Log("user did select item: " + item_id + "&&" + item_type);
            // Types 1 to 4 map to hilt, saber, background and sound. Any other type stores
            // nothing, but the scene is still rebuilt below.
            if (item_type.Equals("1"))
            {
                PlayerPrefs.SetString("hiltID", item_id);
            }
            else
                if (item_type.Equals("2"))
            {
                PlayerPrefs.SetString("saberID", item_id);
            }
            else
                if (item_type.Equals("3"))
            {
                PlayerPrefs.SetString("backgroundID", item_id);
            }
            else
                if (item_type.Equals("4"))
            {
                PlayerPrefs.SetString("soundbgID", item_id);
            }
        }
        else
        {
            print("error while getting id.." + str);
        }

        // Runs even for malformed input, reapplying the saved choices and defaults.
        getSelectedItems();

    }
    
    private void native_getAllStoreObjects()
    {
        List<ItemObject> arr_objs = DBWrapper._instance.getStoreItemsForType(0);

        List <string> arrStrings = new List<string>();
        for(int i = 0; i < arr_objs.Count; i++)
        {
            ItemObject obj = arr_objs[i];

            // Values are inserted as-is, so ids and image names must not contain quotes or
            // backslashes or the JSON breaks.
            string normalJson = "{\"id\":\"" + obj.objectId + "\",\"availabilityStatus\":\"" + obj.availabilityStatus + "\",\"type\":\"" + obj.objectType + "\",\"img_name\":\"" + obj.image_2d_name + "\"}";

            arrStrings.Add(normalJson);
        }

        // An empty item list sends "[]".
        string joined = "[" + string.Join(",", arrStrings.ToArray()) + "]";
        Debug.Log("should send method");
        #if UNITY_IOS
        _GetListOfItems(joined);
        #endif
        #if UNITY_ANDROID
        using (AndroidJavaClass jc = new AndroidJavaClass(classToCallAndroid))        
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("ctx"))
            {
                jo.Call("_GetListOfItems", joined);
                }
        }
        #endif
    }

    
    private void getSelectedItems()
    {

        // Read only for logging.
        string side = PlayerPrefs.GetString("side");
        Debug.Log("side is: " + side);


        string hilt_id = PlayerPrefs.GetString("hiltID"), saber_id = PlayerPrefs.GetString("saberID");
        string background_id = PlayerPrefs.GetString("backgroundID"), sound_id = PlayerPrefs.GetString("soundbgID");

        //selecting hilt
        Debug.Log("selected hilt id: " + hilt_id + " selected saber: " + saber_id);

        List<ItemObject> arr_objects = DBWrapper.Instance.getArr_objects();
        // If several items match, the last one in the list wins.
        bool foundHilt = false, foundSaber = false, foundBackground = false, foundSound = false;

        for (int i = 0; i < arr_objects.Count; i++)
        {
            ItemObject obj = arr_objects[i];

            //selecting type
            if (obj.objectType == 1) // hilt
            {
                if (obj.objectId.Equals(hilt_id) && !obj.isDeleted)
                {
                    current_hilt = obj;

                    foundHilt = true;
                }
            }
            else
                if (obj.objectType == 2) // saber
            {
                if (obj.objectId.Equals(saber_id) && !obj.isDeleted)
                {
                    current_saber = obj;

                    foundSaber = true;
                }
            }
            else
                if (obj.objectType == 3) // background
            {
                if (obj.objectId.Equals(background_id) && !obj.isDeleted)
                {
                    current_background = obj;

                    foundBackground = true;
                }
            }
            else
                if (obj.objectType == 4) // sound background
            {

                if (obj.objectId.Equals(sound_id) && !obj.isDeleted)
                {
                    current_sound = obj;

                    foundSound = true;
                }
            }
        }

        // A missing or deleted choice is replaced by a default ID, which is also written back. If
        // the default item is absent too, selectItem gets null and leaves the scene unchanged.
        if (!foundHilt)
        {
            current_hilt = getItemForID("h102", arr_objects);
            PlayerPrefs.SetString("hiltID", "h102");

        }

        //setting hilt
        selectItem("hilt", "MySaber", current_hilt);


        if (!foundSaber)
        {
            current_saber = getItemForID("s100", arr_objects);
            PlayerPrefs.SetString("saberID", "s100");

            Debug.Log("saber not found, using default");

        }

        //setting saber
        selectItem(string.Empty, string.Empty, current_saber);

        if (!foundBackground)
        {
            current_background = getItemForID("b100", arr_objects);

            PlayerPrefs.SetString("backgroundID", "b100");

            Debug.Log("Background not found, using default");
        }

        //setting background
        selectItem(string.Empty, string.Empty, current_background);

        // selectItem has no branch for type 4, so for sound only the preference is defaulted.
        if (!foundSound)
        {
            current_sound = getItemForID("m203", arr_objects);

            PlayerPrefs.SetString("soundbgID", "m203");
        }

        //setting sound
        selectItem(string.Empty, string.Empty, current_sound);

    }
    //get object item for object type
    private ItemObject getItemForID(string objid, List<ItemObject> arr)
    {
        // Null entries are skipped, deleted items never match, and the first match is returned.
        for (int i = 0; i < arr.Count; i++)
        {
            ItemObject obj = arr[i];

            if (obj != null)
                if (obj.objectId.Equals(objid) && !obj.isDeleted)
                {
                    return obj;
                }
        }

        return null;
    }
    //select new item
    private void selectItem(string gobj_name, string gobj_parrent_name, ItemObject obj)
    {
        // The hilt branch runs only if an object named gobj_name already exists.
        if (obj == null)
            return;

        Debug.Log("selected itemtype: " + obj.objectType + " and name: " + obj.objectName);

        if (obj.objectType == 1) // hilt
        {
            GameObject hilt = GameObject.Find(gobj_name);
            GameObject parent_obj = GameObject.Find(gobj_parrent_name);

            if (hilt != null)
            {
                try
                {
                    //destroy children

                    Transform[] ts = parent_obj.GetComponentsInChildren<Transform>();
                    // Every descendant named gobj_name is destroyed. Destroy takes effect at the
                    // end of the frame, so the new hilt created below is not in this array.
                    foreach (Transform child in ts)
                    {
                        Debug.Log("childddd name: " + child.name);
                        if (child.name == gobj_name)
                        {
                            Destroy(child.gameObject);
                        }
                    }

                    //instantiate new child
                    hilt = (GameObject)Instantiate(Resources.Load(obj.objectName));

                    Vector3 objPos = getPositionFromString(obj.objectPosition);
                    Vector3 objScale = getScaleFromString(obj.objectScale);

                    hilt.transform.localScale = objScale;
                    hilt.transform.parent = GameObject.Find(gobj_parrent_name).transform;
                    hilt.transform.localPosition = objPos;
                    hilt.name = gobj_name;
                    // Any failure, such as a missing resource or parent, is only printed, which
                    // can leave the old hilt destroyed and no new one created.
                    parent_obj.name = "MySaber";

                }
                catch (System.Exception e)
                {
                    print("error" + e);
                }
            }


        }
        else if (obj.objectType == 2) // saber
        {
            GameObject[] sabers = GameObject.FindGameObjectsWithTag("saber");
            foreach (GameObject saber_child in sabers)
            {
                // The colour is "r,g,b" with each part in 0–255. "255,0,0" gives a red trail, and
                // a malformed string gives (1,1,1), which is nearly black.
                Vector3 v3 = getVector3FromString(obj.color);
                Color32 saberColor =
                    new Color32((byte)v3[0],
                      (byte)v3[1],
                      (byte)v3[2],
                      255);

                Transform[] saber_parts = saber_child.GetComponentsInChildren<Transform>();
                foreach (Transform part in saber_parts)
                {
                    if (part.name == ("plasma"))
                    {
                        MeshRenderer plasmaRenderer = part.GetComponent<MeshRenderer>();
                        // The plasma is always white. Only the trail takes the item colour.
                        plasmaRenderer.material.SetColor("_Color", Color.white);
                        Debug.Log("a fost gasit saber-ul");
                    }
                    else
                        if (part.name == ("trail"))
                    {
                        js_saber_trail = part.gameObject.GetComponent<saberTrail>();

                        if (js_saber_trail != null)
                        {
                            js_saber_trail.startColor = saberColor;

                            Debug.Log("a fost gasit trail-ul");
                        }
                    }
                }

                GameObject sabParticles = GameObject.Find("LaserSwordBladeGlow");

                if (sabParticles != null)
                {
                    ParticleSystem pSys = sabParticles.GetComponent<ParticleSystem>();
                    var mainModule = pSys.main;
                    // The glow particles are always green, whatever the item colour.
                    mainModule.startColor = new ParticleSystem.MinMaxGradient(Color.green);

                    Debug.Log("Particles setted");
                }
                else
                {
                    Debug.Log("Particles null");
                }


            }
        }
        else if (obj.objectType == 3) // background
        {
            Debug.Log("Entered Here!");
            //destroy old scene background
            GameObject parent_obj = GameObject.Find("Background");
            Debug.Log("Found Background Here!");
            //destroy children
            Transform[] ts = parent_obj.GetComponentsInChildren<Transform>();
            foreach (Transform child in ts)
            {
                // GetComponentsInChildren includes the parent itself, so this check keeps the
                // "Background" root and removes everything under it.
                if (child.name != "Background")
                {
                    Destroy(child.gameObject);
                    Debug.Log("destroyed old background Here!");
                }
            }

            //instantiate new child
            GameObject background = (GameObject)Instantiate(Resources.Load(obj.objectName));
            Debug.Log("instantiated new background");
            background.transform.parent = parent_obj.transform;
            // The new backdrop sits at the parent's origin.
            background.transform.localPosition = Vector3.zero;

            Debug.Log("Changed Background!!!!!!");
        }

    }

    public Vector3 getVector3FromString(string str)
    {
        // Fewer than three comma-separated parts gives (1,1,1). Extra parts are ignored.
        // The decimal separator is a point whatever the device's language.
        string[] arr = str.Split(",".ToCharArray());
        if (arr.Length > 2)
        {
            Vector3 vec = new Vector3(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture), float.Parse(arr[2], CultureInfo.InvariantCulture));

            return vec;
        }
        else
        {
            return Vector3.one;
        }
    }

    private Vector3 getScaleFromString(string str_scale)
    {
        string[] arr = str_scale.Split(",".ToCharArray());
        if (arr.Length > 2)
        {
            Vector3 vec = new Vector3(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture), float.Parse(arr[2], CultureInfo.InvariantCulture));

            return vec;
        }
        else
        {
            return Vector3.one;
        }
    }

    private Vector3 getPositionFromString(string str_position)
    {
        string[] arr = str_position.Split(",".ToCharArray());
        if (arr.Length > 2)
        {
            Vector3 vec = new Vector3(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture), float.Parse(arr[2], CultureInfo.InvariantCulture));

            return vec;
        }
        else
        {
            // The position fallback is also (1,1,1), not the origin.
            return Vector3.one;
        }
    }

    private static string classToCallAndroid = "melnobex.io.lightsaber3d.MainActivity";

    void Update() {

    }
}
