using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class MoveCollisionPerfect : MonoBehaviour {
	[DllImport("__Internal")]
	private static extern void _SendHitSound();
	[DllImport("__Internal")]
	private static extern void _SendBackScore(string score);
	[DllImport("__Internal")]
	private static extern void _SendMoveButtonPressed (string btn);

	AudioClip audio_lose;
	AudioClip audio_splashBall;
	private static int pointsPerCorrect = 30;
	private static string classToCallAndroid = "melnobex.io.lightsaber3d.MainActivity";
	
	public int roundScore;
	Animator anim;
	bool isDualSaber;
	bool isCollidedWithObject;
	string currentSelectedBtnID;

	// Use this for initialization
	void Start () {
		audio_lose = Resources.Load("sound_lose") as AudioClip;
		audio_splashBall = Resources.Load("ball_splash") as AudioClip;

		string hiltId = PlayerPrefs.GetString("hiltID");

		if(hiltId.Equals("h105")) {
			isDualSaber = true;
		} else {
			isDualSaber = false;
		}

		ResetScore ();
	}
	
	public void ResetScore () {
		roundScore = 0;
		currentSelectedBtnID = null;
		InitializeAnim ();
	}

	void InitializeAnim() {
		GameObject mysaber = GameObject.Find("MySaber");
		if(mysaber != null) {
			anim = mysaber.GetComponent <Animator> ();
		}
	}

	public void UserPressedButton(string btnID) {
		if(anim == null) {
			InitializeAnim();
		}

		anim.enabled = true;

		switch(btnID) {
		case "Shield_blue":
			currentSelectedBtnID = "icc_1";
			if(isDualSaber) {
				anim.Play("anim_dual_move_left");
			}
			else {
				anim.Play("anim_move_left");
			}
			break;
			
		case "Shield_red":
			currentSelectedBtnID = "icc_2";
			if(isDualSaber) {
				anim.Play("anim_dual_move_right");
			}
			else {
				anim.Play("anim_move_right");
			}			 
			break;
		
		case "Shield_green":
			currentSelectedBtnID = "icc_3";
			if(isDualSaber) {
				anim.Play("anim_dual_close_saber");
			}
			else {
				anim.Play("anim_close_saber");
			}
			break;
			
		case "Shield_yellow":
			currentSelectedBtnID = "icc_4";
			if(isDualSaber) {
				anim.Play("anim_close_dual_saber_reverse");
			}
			else {
				anim.Play("anim_close_saber_reversed");
			}			 
			break;
		}
		Debug.Log("should send method touch ended");


		#if UNITY_IOS
		_SendHitSound();
		#endif

		#if UNITY_ANDROID
		using(var pluginClass = new AndroidJavaClass(classToCallAndroid)){
			using(var pluginInstance = pluginClass.GetStatic<AndroidJavaObject>("ctx")) {
				pluginInstance.Call("_SendHitSound");
			}
		}
		#endif


		if(!isCollidedWithObject){
			currentSelectedBtnID = null;
		}
		
		print("space key was pressed");
	}

	void FixedUpdate () {
	}


	void Update() {
		if(Input.GetKeyDown(KeyCode.L)) {
			UserPressedButton("btn1");
		}else if(Input.GetKeyDown(KeyCode.K)) {
			UserPressedButton("btn2");
		}else if(Input.GetKeyDown(KeyCode.J)) {
			UserPressedButton("btn3");
		}
	}

	void OnCollisionEnter(Collision col) {
		Debug.Log (" Collision _____ ");
	}

	void OnTriggerEnter(Collider other) {
		Debug.Log (" TRIGGERRR _____ ");
		currentSelectedBtnID = null;
		isCollidedWithObject = true;
	}

	void OnTriggerExit(Collider other) {
		isCollidedWithObject = false;
	}

	void OnTriggerStay(Collider other) {
		Debug.Log (" Press Now _____ ");

		if(currentSelectedBtnID != null) {
			if(other.name == currentSelectedBtnID+"(Clone)") {
				Destroy(other.gameObject);
				roundScore += pointsPerCorrect;
				Debug.Log("Points: "+roundScore);

				string selectedBtnSent = string.Empty;
				if(currentSelectedBtnID.Equals("icc_1")) {
					selectedBtnSent = "blue";
				}
				else if(currentSelectedBtnID.Equals("icc_2")) {
					selectedBtnSent = "red";
				}
				else if(currentSelectedBtnID.Equals("icc_3")) {
					selectedBtnSent = "green";
				}
				else if(currentSelectedBtnID.Equals("icc_4")) {
					selectedBtnSent = "yellow";
				}

				Debug.Log("should send method touch ended");

				#if UNITY_IOS
				_SendMoveButtonPressed(selectedBtnSent);
				#endif

				#if UNITY_ANDROID
				using(var pluginClass = new AndroidJavaClass(classToCallAndroid)){
					using(var pluginInstance = pluginClass.GetStatic<AndroidJavaObject>("ctx")) {
						pluginInstance.Call("_SendMoveButtonPressed", selectedBtnSent);
					}
				}
				#endif


			}
			else {
				roundScore -=pointsPerCorrect;
			}

			Debug.Log("should send method touch ended");

			#if UNITY_IOS
			_SendBackScore(string.Empty+roundScore);
			#endif
			
			#if UNITY_ANDROID
			using(var pluginClass = new AndroidJavaClass(classToCallAndroid)){
				using(var pluginInstance = pluginClass.GetStatic<AndroidJavaObject>("ctx")) {
					pluginInstance.Call("_SendBackScore", string.Empty+roundScore);
				}
			}
			#endif

			currentSelectedBtnID = null;
		}
	}

	public void SendLostGame() {
		roundScore -=pointsPerCorrect;
		Debug.Log("should send method touch ended");

		#if UNITY_IOS
		_SendBackScore(string.Empty+roundScore);
		#endif

		#if UNITY_ANDROID
		using(var pluginClass = new AndroidJavaClass(classToCallAndroid)){
			using(var pluginInstance = pluginClass.GetStatic<AndroidJavaObject>("ctx")) {
				pluginInstance.Call("_SendBackScore", string.Empty+roundScore);
			}
		}
		#endif

		currentSelectedBtnID = null;
	}
}
