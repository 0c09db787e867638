using UnityEngine;
using System.Collections.Generic;

public class MovesController : MonoBehaviour {
    public GameObject spawnObject;
    public float minTime = 1f;
    public float maxTime = 2f;
    public float minX;
    public float maxX;
	public float fallingSpeed;
	public float maxFallingSpeed;
    [@System.Runtime.InteropServices.DllImport("__Internal")]
    private static extern void _SendBackSpeed (string score);
    
    private static string classToCallAndroid = "melnobex.io.lightsaber3d.MainActivity";

    
    public Vector3 pos;
	
	
	private float time;
	private float spawnTime;
	private GameObject go_parent;
    private List<GameObject> arr_objects;
	private AccelerometerInput script_vc;
	private int lastFallingSpeed = 0;

	void Start () {
		
	}
	
	//init parameters
	public void initialInit(){
		//destroy objects from last session
		lastFallingSpeed = 0;
		go_parent = GameObject.Find("MovesContainer");
        foreach (Transform child in go_parent.transform)
        {
            // Instantiate appends "(Clone)" to the prefab name, so only spawned copies match.
            if (child.name == "icc_1(Clone)" || child.name == "icc_2(Clone)" || child.name == "icc_3(Clone)" || child.name == "icc_4(Clone)" )
            {
                Destroy(child.gameObject);
            }
        }


		//set start game parameters
		spawnTime = 1f;
		maxFallingSpeed = -3f;
        minTime = 1f;
        maxTime = 2f;
		fallingSpeed = 0f;

		GameObject go_master = GameObject.Find ("MySaber");
		script_vc = go_master.GetComponent<AccelerometerInput>();
		GameObject go_perfect_zone = GameObject.Find ("move_perfect_zone");
		if(go_perfect_zone!=null){
			MoveCollisionPerfect script_moveCollisionPerfect = go_perfect_zone.GetComponent<MoveCollisionPerfect>();
			script_moveCollisionPerfect.ResetScore();
			
			
		}
	
        minX = -1.5f;
        maxX = 1.5f;
        
        SetRandomPosition();
        SetRandomTime();

		// Starting at minTime shortens the first wait: a spawnTime of 1.6 spawns after 0.6
		// seconds.
		time = minTime;
	}
	
	void FixedUpdate () {
		if(script_vc!=null && script_vc.isMoveGameOn){
			if (fallingSpeed > maxFallingSpeed) {
				// In FixedUpdate deltaTime is the fixed step, so speed drops 0.1 per second and
				// caps at -3 after about 30 seconds.
				fallingSpeed = Mathf.Max(fallingSpeed - Time.deltaTime * 0.1f, maxFallingSpeed);
				if( lastFallingSpeed > fallingSpeed){
					// The cast truncates toward zero, so -0.2 gives -1 and -1.3 gives -2; the host
					// gets -1, -2, -3 as speed passes 0, -1 and -2.
					lastFallingSpeed = (int)fallingSpeed - 1;
					Debug.Log("should send method");
					#if UNITY_IOS
					_SendBackSpeed(string.Empty + lastFallingSpeed);
					#endif
					#if UNITY_ANDROID
					using (AndroidJavaClass jc = new AndroidJavaClass(classToCallAndroid)) {
						using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("ctx")) {
							jo.Call("_SendBackSpeed", string.Empty + lastFallingSpeed);
						}
					}
					#endif
					Debug.Log("currentSpeed: " + lastFallingSpeed);
				}
                
                // Both bounds shrink only during the speed ramp: maxTime reaches 1.0 after 20
                // seconds, while minTime ends near 0.7.
                if(minTime > 0.5){
                    minTime -= Time.deltaTime * 0.01f;
                }
                if (maxTime > 1.0)
                {
                    maxTime -= Time.deltaTime * 0.05f;
                }
				
			}else {
				Debug.Log("maxSpeed");
			}
            time += Time.deltaTime;
            if (time >= spawnTime) {
                SetRandomObject();
                SpawnObject();
                SetRandomTime();
            }
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		// script_vc is set only in initialInit, which also finds go_parent, so this never runs
		// before it.
		if(script_vc!=null && script_vc.isMoveGameOn){
		foreach (Transform child in go_parent.transform)
            {
                if (child.name == "icc_1(Clone)" || child.name == "icc_2(Clone)" || child.name == "icc_3(Clone)" || child.name == "icc_4(Clone)" )
                {
                    // Speed 0 to -3 gives a downward velocity of 1 to 4 units per second.
                    child.GetComponent<Rigidbody>().velocity = new Vector3(0,-1 - fallingSpeed * -1,0);
                }
            }
		}

        
	}
    
    void SpawnObject() {
        time = 0;
    }
    
    void SetRandomTime() {        
        spawnTime = Random.Range(minTime, maxTime);
    }

    void SetRandomObject()
    {
        string objectPrefab = "icc_1";
        int cell = Random.Range(0, 4);
        if (cell == 0)
        {
            objectPrefab = "icc_1";
        }
        else if (cell == 1)
        {
            objectPrefab = "icc_2";
        }
        else if (cell == 2)
        {
            objectPrefab = "icc_3";
        }
        else if (cell == 3)
        {
            objectPrefab = "icc_4";
        }
        spawnObject = (GameObject)Instantiate(Resources.Load(objectPrefab));
        spawnObject.transform.parent = go_parent.transform;
        SetRandomPosition();
        spawnObject.transform.localPosition = pos;
    }
    
    void SetRandomPosition() { 
        pos = new Vector3(Random.Range(minX,maxX),10, 0);
    }

    void OnTriggerEnter()
    {
        
    }


    void OnCollisionEnter(Collision col)
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        
    }

    public void CustomOnTriggerEnter(Collider other) {
       
    }
}
