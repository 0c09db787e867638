using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;
using UnityEngine.UI;
using System.Text;
using System.Data;

public class AccelerometerInput : MonoBehaviour {
    public float speed = 1;
    private bool isSaberOn = true;
    public bool isMoveGameOn = false;
    private Animator anim;
    private AudioSource source;
    public AudioClip left_sound;
    public AudioClip right_sound;

    private float acc_last_x;
    private float acc_last_y;
    private float swingCooldown = 0;

    private GameObject go_movesController = null;
    private GameObject go_moves_perfect_zone;
    private MoveCollisionPerfect script_moveCollisionPerfect;

    public float rotateSpeed = 20.0f;
    public float angleMax = 30;
    private bool isDualSaber = false;
    private bool isTripleSaber = false;
    Vector3 initialVector = Vector3.forward;
    public Transform target;
    public float smoothTime = 0.1f;
    float yVelocity = 0.0F;
    private float startTime;
    bool isClosingParticles = false;

    private GameObject swort_glow;
    private GameObject swort_glow_dual;
    private GameObject swort_glow_triple_left;
    private GameObject swort_glow_triple_right;
    private List<GameObject> arr_triple_lightnings;

    private GameObject dual_hilt;
    private GameObject dual_saber_top;
    private GameObject dual_saber_bottom;

    private GameObject myhilt;

    private Vector3 lastPosition;
    private float userMoveDistance = 0;

    private GameObject go_movesButtonController;

    private bool isInRotateMode = false;

    [DllImport("__Internal")]
    private static extern void _SendHitSound();

    [DllImport("__Internal")]
    private static extern void _SendSwingSound();

    [DllImport("__Internal")]
    private static extern void _SendSaberStatus(string value);

    /// <summary>
    /// Start picks the blade model from the stored hilt ID, turns the saber off, moves the four
    /// shields into place and begins outside the move game. Every GameObject.Find here expects its
    /// object to exist, and none of the results except the perfect zone is null-checked.
    /// </summary>
    void Start() {
        Debug.Log("mmmmn");
        string hiltID = PlayerPrefs.GetString("hiltID");

        if (hiltID.Equals("h105")) {
            isDualSaber = true;
        }
        else {
            isDualSaber = false;
        }
        // For the triple model the glow is switched off at once. This runs before isDualSaber can
        // matter, because the two flags are set independently from the same ID and cannot both be
        // true.
        if (hiltID.Equals("h110")) {
            isTripleSaber = true;
            setHiltEmissionState(false);
        }
        else {
            isTripleSaber = false;
        }

        anim = GetComponent<Animator>();
        source = GetComponent<AudioSource>();

        //saber status off initially
        GameObject saberRef = GameObject.Find("saber");
        saberScript2 saberScript = saberRef.GetComponent<saberScript2>();
        saberScript.saberOn = false;
        isSaberOn = false;

        go_movesButtonController = GameObject.Find("MovesButtonsController");

        GameObject shield_blue = GameObject.Find("Shield_blue");
        GameObject shield_red = GameObject.Find("Shield_red");
        GameObject shield_green = GameObject.Find("Shield_green");
        GameObject shield_yellow = GameObject.Find("Shield_yellow");

        // All four shields are offset using the blue shield's collider size, so they assume equal
        // sizes. Blue and red rise by a full height and green and yellow by height / 2.3, so for a
        // height of 2.3 they rise by 2.3 and 1.0. Blue and green move right by half a width and
        // red and yellow move left. Each offset is relative to the current position, so running
        // this twice would shift them again.
        Vector3 shield_size = shield_blue.GetComponent<Collider>().bounds.size;

        shield_blue.transform.position = new Vector3(shield_blue.transform.position.x + shield_size.x / 2, shield_blue.transform.position.y + shield_size.y, shield_blue.transform.position.z);
        shield_green.transform.position = new Vector3(shield_green.transform.position.x + shield_size.x / 2, shield_green.transform.position.y + shield_size.y / 2.3f, shield_green.transform.position.z);
        shield_red.transform.position = new Vector3(shield_red.transform.position.x - shield_size.x / 2, shield_red.transform.position.y + shield_size.y, shield_red.transform.position.z);
        shield_yellow.transform.position = new Vector3(shield_yellow.transform.position.x - shield_size.x / 2, shield_yellow.transform.position.y + shield_size.y / 2.3f, shield_yellow.transform.position.z);

        go_movesController = GameObject.Find("MovesController");
        go_moves_perfect_zone = GameObject.Find("move_perfect_zone");
        if (go_moves_perfect_zone != null) {
            script_moveCollisionPerfect = go_moves_perfect_zone.GetComponent<MoveCollisionPerfect>();
        }
        SetMoveGameModeOff();
    }

    /// <summary>
    /// This fixes the rate at 60 fps. The per-frame acceleration differences above are tuned to
    /// this spacing between samples.
    /// </summary>
    void Awake() {
        Application.targetFrameRate = 60;
    }

    /// <summary>
    /// Enters the rhythm mode. The move controller is enabled and re-initialised before the blade
    /// is reset, and then the shield buttons are shown. A single blade snaps to identity rotation.
    /// A dual blade is turned back by its measured angle about the hilt. While isMoveGameOn is set,
    /// Update skips the tilt handling entirely.
    /// </summary>
    void SetMoveGameModeOn() {
        isMoveGameOn = true;
        go_movesController.SetActive(true);
        MovesController script_moves = go_movesController.GetComponent<MovesController>();
        script_moves.initialInit();

        if (!isDualSaber) {
            //should rotate it to same angle
            transform.rotation = Quaternion.Euler(Vector3.zero);
        }
        else {
            if (dual_saber_top != null) {
                Vector3 fromVector = dual_saber_top.transform.position - target.position;
                // This uses the same signed-angle formula as Update. If initialVector was never
                // captured (it is still forward), the result has no meaning for the dual model.
                float angleBetween = Vector3.Angle(initialVector, fromVector) * (Vector3.Cross(initialVector, fromVector).z > 0 ? 1 : -1);
                if (angleBetween != 0) {
                    dual_saber_top.transform.RotateAround(dual_hilt.transform.position, Vector3.forward, -angleBetween);
                    dual_saber_bottom.transform.RotateAround(dual_hilt.transform.position, Vector3.forward, -angleBetween);
                    dual_hilt.transform.RotateAround(dual_hilt.transform.position, Vector3.forward, -angleBetween);
                }
            }
        }

        go_movesButtonController.SetActive(true);

    }

    /// <summary>
    /// This leaves the mode without restoring any pose. It is called at the end of Start, so both
    /// controllers must exist in the scene at load, or the deactivation fails.
    /// </summary>
    private void SetMoveGameModeOff() {
        isMoveGameOn = false;
        go_movesController.SetActive(false);
        go_movesButtonController.SetActive(false);
    }
    /// <summary>
    /// Plays a clip at full volume without interrupting sounds already playing on this source.
    /// </summary>
    private void playSound(AudioClip clip) {
        source.PlayOneShot(clip, 1F);
    }

    private void setSaberStatusOn() {
        if (isDualSaber) {

            GameObject saberRef = GameObject.Find("saber");

            saberScript2 saberScript = saberRef.GetComponent<saberScript2>();
            saberScript.saberOn = true;
            isSaberOn = true;
            setHiltEmissionState(true);
        }
        else {
            GameObject[] saberRefs = GameObject.FindGameObjectsWithTag("saber");
            foreach (GameObject saberRef in saberRefs) {
                saberScript2 saberScript = saberRef.GetComponent<saberScript2>();
                saberScript.saberOn = true;
                isSaberOn = true;
                setHiltEmissionState(true);
            }
        }
    }

    private void setSaberStatusOff() {
        if (isDualSaber) {

            GameObject saberRef = GameObject.Find("saber");

            saberScript2 saberScript = saberRef.GetComponent<saberScript2>();
            saberScript.saberOn = false;
            isSaberOn = false;
            setHiltEmissionState(false);
        }
        else {
            GameObject[] sabers = GameObject.FindGameObjectsWithTag("saber");
            foreach (GameObject saberRef in sabers) {
                saberScript2 saberScript = saberRef.GetComponent<saberScript2>();
                saberScript.saberOn = false;
                isSaberOn = false;
                setHiltEmissionState(false);
            }
        }
    }

    /// <summary>
    /// This adds a new AudioSource on every call and never removes it.
    /// </summary>
    private void createAndPlaySound(string str_sound) {
        swingCooldown = 0.2f;
        AudioSource audio = this.gameObject.AddComponent<AudioSource>();
        audio.clip = Resources.Load(str_sound) as AudioClip;
        audio.Play();
    }

    /// <summary>
    /// The clamped angle is computed but never applied.
    /// </summary>
    void ChasePlayer() {
        float xAngle = transform.eulerAngles.y;
        if (xAngle > 20 && xAngle <= 180) {
            xAngle = 20;
        }
        else if (xAngle < 340 && xAngle > 180) {
            xAngle = 340;
        }
    }

    void handleSaberTap(RaycastHit hit) {
    }

    /// <summary>
    /// Shows or hides the glow effects for the current blade model. Glow objects are found lazily
    /// and cached, and the triple model's lightning list is filled only once, so objects tagged
    /// later are not picked up. Turning on needs the "Background Camera" with an
    /// init_ViewController that has a current saber colour.
    /// </summary>
    void setHiltEmissionState(bool isEmitting) {

        if (swort_glow == null) {
            swort_glow = GameObject.Find("LaserSwordBladeGlow");
        }
        if (isDualSaber) {
            if (swort_glow_dual == null) {
                swort_glow_dual = GameObject.Find("LaserSwordBladeGlow (1)");
            }
        }
        if (isTripleSaber) {
            if (swort_glow_triple_left == null) {
                swort_glow_triple_left = GameObject.Find("LaserSwordBladeGlowLeft");
            }
            if (swort_glow_triple_right == null) {
                swort_glow_triple_right = GameObject.Find("LaserSwordBladeGlowRight");
            }
            if (arr_triple_lightnings == null) {
                arr_triple_lightnings = new List<GameObject>();
                GameObject[] triple_lightnings = GameObject.FindGameObjectsWithTag("Lightning");
                foreach (GameObject sub_glow in triple_lightnings) {
                    arr_triple_lightnings.Add(sub_glow);
                }
            }
        }
        if (isEmitting) {
            swort_glow.SetActive(true);
            if (isDualSaber) {
                swort_glow_dual.SetActive(true);
            }
            if (isTripleSaber) {
                swort_glow_triple_left.SetActive(true);
                swort_glow_triple_right.SetActive(true);
                if (arr_triple_lightnings != null) {
                    foreach (GameObject sub_glow in arr_triple_lightnings) {
                        sub_glow.SetActive(true);
                    }
                }
            }
            GameObject cameraGO = GameObject.Find("Background Camera");
            init_ViewController viewScript = cameraGO.GetComponent<init_ViewController>();
            Vector3 colorVector = viewScript.getVector3FromString(viewScript.current_saber.color);
            // The colour vector components are cast straight to byte, so they are expected to be
            // between 0 and 255.
            Color32 newColor = new Color32((byte)colorVector[0], (byte)colorVector[1], (byte)colorVector[2], 255);
            swort_glow.GetComponent<ParticleSystem>().startColor = newColor;
            // startLifetime and Play are applied only if the system is not already playing, so
            // repeated "on" calls only recolour the glow.
            if (!swort_glow.GetComponent<ParticleSystem>().isPlaying) {
                swort_glow.GetComponent<ParticleSystem>().startLifetime = 0.61f;
                swort_glow.GetComponent<ParticleSystem>().Play();
            }
            if (isDualSaber) {
                swort_glow_dual.GetComponent<ParticleSystem>().startColor = newColor;
                if (!swort_glow_dual.GetComponent<ParticleSystem>().isPlaying) {
                    swort_glow_dual.GetComponent<ParticleSystem>().startLifetime = 0.61f;
                    swort_glow_dual.GetComponent<ParticleSystem>().Play();
                }
            }
            if (isTripleSaber) {
                swort_glow_triple_left.GetComponent<ParticleSystem>().startColor = newColor;
                swort_glow_triple_right.GetComponent<ParticleSystem>().startColor = newColor;
                //secondary_glow
                swort_glow_triple_left.GetComponent<ParticleSystem>().startLifetime = 0.11f;
                swort_glow_triple_left.GetComponent<ParticleSystem>().Play();
                swort_glow_triple_right.GetComponent<ParticleSystem>().startLifetime = 0.11f;
                swort_glow_triple_right.GetComponent<ParticleSystem>().Play();

                GameObject[] sub_glows = GameObject.FindGameObjectsWithTag("Secondary_glow");
                foreach (GameObject sub_glow in sub_glows) {
                    sub_glow.GetComponent<ParticleSystem>().Play();
                }
                // The lightning fades from white to the blade colour over each particle's life,
                // with alpha fixed at 1.
                Gradient gradient1 = new Gradient();
                gradient1.SetKeys(
                   new GradientColorKey[] { new GradientColorKey(Color.white, 0.0f), new GradientColorKey(newColor, 1.0f) },
                   new GradientAlphaKey[] { new GradientAlphaKey(1.0f, 0.0f) }
                   );
                GameObject[] triple_lightnings = GameObject.FindGameObjectsWithTag("Lightning");
                foreach (GameObject lightRef in triple_lightnings) {
                    ParticleSystem lightParticle = lightRef.GetComponent<ParticleSystem>();
                    var col = lightParticle.colorOverLifetime;
                    col.enabled = true;
                    col.color = gradient1;

                    var main = lightRef.GetComponent<ParticleSystem>().main;
                    main.startColor = new ParticleSystem.MinMaxGradient(newColor);
                }
            }
        }
        else {
            // The main glow is stopped and hidden only if it is playing. If the glow object is
            // inactive, this check is false, and the object stays hidden as it was.
            if (swort_glow.GetComponent<ParticleSystem>().isPlaying) {
                swort_glow.GetComponent<ParticleSystem>().startLifetime = 0;
                swort_glow.GetComponent<ParticleSystem>().Stop();
                swort_glow.SetActive(false);
            }
            if (isDualSaber) {
                if (swort_glow_dual.GetComponent<ParticleSystem>().isPlaying) {
                    swort_glow_dual.GetComponent<ParticleSystem>().startLifetime = 0;
                    swort_glow_dual.GetComponent<ParticleSystem>().Stop();
                    swort_glow_dual.SetActive(false);
                }
            }
            if (isTripleSaber) {
                swort_glow_triple_left.GetComponent<ParticleSystem>().startLifetime = 0;
                swort_glow_triple_left.GetComponent<ParticleSystem>().Stop();
                swort_glow_triple_left.SetActive(false);
                swort_glow_triple_right.GetComponent<ParticleSystem>().startLifetime = 0;
                swort_glow_triple_right.GetComponent<ParticleSystem>().Stop();
                swort_glow_triple_right.SetActive(false);
                GameObject[] sub_glows = GameObject.FindGameObjectsWithTag("Secondary_glow");
                foreach (GameObject sub_glow in sub_glows) {
                    sub_glow.GetComponent<ParticleSystem>().Stop();
                }
                if (arr_triple_lightnings != null) {
                    foreach (GameObject sub_glow in arr_triple_lightnings) {
                        sub_glow.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Forwards a shield tap to the perfect-zone script, which is looked up again if it was not
    /// found in Start.
    /// </summary>
    private void btnPressed_moveShield(string objid) {
        if (script_moveCollisionPerfect == null) {
            go_moves_perfect_zone = GameObject.Find("move_perfect_zone");
            if (go_moves_perfect_zone != null) {
                script_moveCollisionPerfect = go_moves_perfect_zone.GetComponent<MoveCollisionPerfect>();
            }
        }
        script_moveCollisionPerfect.UserPressedButton(objid);
    }

    void Update() {
        // The field is overwritten every frame with the time since the level loaded. The Lerp
        // factors below use PingPong of it, which swings between 0 and 1 each second, so how
        // strongly the blade chases its target rises and falls in a one-second cycle.
        startTime = Time.timeSinceLevelLoad;

        if (Input.GetKeyDown(KeyCode.Escape)) {
            using (AndroidJavaClass jc = new AndroidJavaClass(AccelerometerInput.classToCallAndroid)) {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("ctx")) {
                    jo.Call("_DidPressedBackButton", "0");
                }
            }
        }

        float accX = Input.acceleration.x;
        float accY = Input.acceleration.y;
        float accZ = Input.acceleration.z;

        float accXpre = Input.acceleration.x * -1;
        // Mapped tilt inputs for the single-blade pose. X is inverted. Y becomes 1 + y, so a phone
        // held flat (y = 0) gives 1 and upright (y = -1) gives 0. quaternionDegrees below scales
        // these into Euler degrees: y = -0.5 and x = 0.2 give pitch 25 and roll -6.
        float accYpre = 1 - Input.acceleration.y * -1;

        if (!isMoveGameOn) {
            if (isSaberOn) {
                // The Animator is switched off whenever none of these states is playing, so that
                // the transform writes below are not overridden by animation. Every place that
                // plays one of these states must re-enable the Animator first, as the swing and
                // X-key paths do.
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("anim_rotation_dual")
                    || anim.GetCurrentAnimatorStateInfo(0).IsName("anim_close_saber")
                    || anim.GetCurrentAnimatorStateInfo(0).IsName("anim_move_left")
                    || anim.GetCurrentAnimatorStateInfo(0).IsName("anim_move_right")
                    || anim.GetCurrentAnimatorStateInfo(0).IsName("anim_move_front")
                    || anim.GetCurrentAnimatorStateInfo(0).IsName("anim_move_back")) {
                    Debug.Log("animation playing");
                }
                else {
                    anim.enabled = false;
                }

                Vector3 quaternionDegrees = new Vector3(50 * accYpre, 0, 30 * accXpre);

                if (isDualSaber) {
                    // Dual-blade tilt only applies once the Animator is disabled, so a running
                    // flip animation is never fought by manual rotation.
                    if (anim != null && anim.enabled == false) {
                        if (Input.GetKeyDown(KeyCode.V)) {
                            accXpre = 1;
                            Debug.Log("V pressed");
                        }

                        if (Input.GetKeyUp(KeyCode.Y)) {
                            accXpre = 2;
                        }

                        Vector3 quaternionDegrees2 = new Vector3(50 * accYpre, 0, 20 * accXpre);

                        if (dual_saber_top == null) {
                            dual_saber_top = GameObject.Find("Saber_top");
                        }
                        // The reference direction is captured once, on the first frame the hilt is
                        // found: from the hilt to the top blade, flattened onto the XY plane. All
                        // later angles are measured against it, so it must be taken while the
                        // blade is still in its rest pose.
                        if (dual_hilt == null) {
                            dual_hilt = GameObject.Find("hilt");
                            target = dual_hilt.transform;

                            initialVector =
                                dual_saber_top.transform.position - target.position;
                            initialVector.z = 0;
                        }
                        if (dual_saber_bottom == null) {
                            dual_saber_bottom = GameObject.Find("Saber_bottom");
                        }

                        if (target != null) {
                            float _accX = quaternionDegrees.z * 15 * Time.deltaTime;
                            if (Input.GetKey(KeyCode.LeftArrow)) {
                                _accX += quaternionDegrees.z * 10 * Time.deltaTime;
                            }

                            if (Input.GetKey(KeyCode.RightArrow)) {
                                _accX -= quaternionDegrees.z * 1 * Time.deltaTime;
                            }

                            Vector3 fromVector = dual_saber_top.transform.position - target.position;
                            // Vector3.Angle is unsigned, between 0 and 180. The Z sign of the
                            // cross product makes it signed, so clockwise and counter-clockwise
                            // tilts are told apart.
                            float angleBetween = Vector3.Angle(initialVector, fromVector) * (Vector3.Cross(initialVector, fromVector).z > 0 ? 1 : -1);

                            // The blade may move only until its total angle reaches plus or minus
                            // angleMax. For example, with the angle at 25, a step of 10 and
                            // angleMax 30, the new angle is clamped to 30 and only 5 degrees are
                            // applied.
                            float newAngle = Mathf.Clamp(angleBetween + _accX, -angleMax, angleMax);
                            _accX = newAngle - angleBetween;
                            Debug.Log("Rotate Degree: " + _accX + " AngleBetween: " + angleBetween + " New Angle " + newAngle);
                            // Top blade, bottom blade and hilt all turn by the same amount about
                            // the same pivot, so the three parts stay aligned. Turning only some
                            // of them would split the model.
                            dual_saber_top.transform.RotateAround(target.position, Vector3.forward, _accX);
                            dual_saber_bottom.transform.RotateAround(target.position, Vector3.forward, _accX);
                            dual_hilt.transform.RotateAround(target.position, Vector3.forward, _accX);
                        }
                    }
                }
                else {
                    if (!isInRotateMode) {
                        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(quaternionDegrees), Mathf.PingPong(startTime, 1));
                    }
                }
            }
            else {
                //restore saber to original position
                if (isDualSaber) {

                    if (dual_saber_top != null && target != null) {
                        Vector3 fromVector = dual_saber_top.transform.position - target.position;
                        float angleBetween = Vector3.Angle(initialVector, fromVector) * (Vector3.Cross(initialVector, fromVector).z > 0 ? 1 : -1);
                        // This undoes the whole measured angle in one step, turning the parts back
                        // to the direction captured in initialVector. It is the same restore that
                        // SetMoveGameModeOn performs.
                        if (angleBetween != 0) {
                            dual_saber_top.transform.RotateAround(dual_hilt.transform.position, Vector3.forward, -angleBetween);
                            dual_saber_bottom.transform.RotateAround(dual_hilt.transform.position, Vector3.forward, -angleBetween);
                            dual_hilt.transform.RotateAround(dual_hilt.transform.position, Vector3.forward, -angleBetween);
                        }
                    }

                }
                else {

                    if (!isInRotateMode) {
                        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(Vector3.zero), Mathf.PingPong(startTime, 1));
                    }
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.R)) {
            GameObject hiltRef = GameObject.Find("hilt");
            hiltRef.transform.RotateAround(hiltRef.transform.position, new Vector3(0, 0, 30), 100);
            GameObject topsaberRef = GameObject.Find("Saber_top");
            topsaberRef.transform.RotateAround(hiltRef.transform.position, new Vector3(0, 0, 30), 100);
            GameObject bottomsaberRef = GameObject.Find("Saber_bottom");
            bottomsaberRef.transform.RotateAround(hiltRef.transform.position, new Vector3(0, 0, 30), 100);
        }
        else if (Input.GetKeyDown(KeyCode.L)) {
            transform.Rotate(new Vector3(0, 0, -30));
        }
        else if (Input.GetKeyDown(KeyCode.B)) {
            transform.Rotate(new Vector3(30, 0, 0));
        }
        else if (Input.GetKeyDown(KeyCode.F)) {
            SetMoveGameModeOn();
        }
        else if (Input.GetKeyUp(KeyCode.O)) {
            GameObject saberRef = GameObject.Find("saber");
            saberScript2 saberScript = saberRef.GetComponent<saberScript2>();
            if (saberScript.saberOn) {
                saberScript.saberOn = false;
                isSaberOn = false;
                setHiltEmissionState(false);
            }
            else {
                saberScript.saberOn = true;
                isSaberOn = true;
                setHiltEmissionState(true);
            }
        }
        else if (Input.GetKeyDown(KeyCode.X)) {
            anim.enabled = true;
            if (isDualSaber == false) {
                anim.Play("anim_close_saber");
            }
            else {
                anim.Play("anim_rotation_dual");
            }
        }
        else if (Input.GetKeyUp(KeyCode.N)) {

            // The N key uses dual_hilt and the blade fields without a null check. They are only
            // set once the dual tilt path has run.
            dual_hilt.transform.RotateAround(dual_hilt.transform.position, Vector3.forward, 45);
            dual_saber_top.transform.RotateAround(dual_hilt.transform.position, Vector3.forward, 45);
            dual_saber_bottom.transform.RotateAround(dual_hilt.transform.position, Vector3.forward, 45);
        }
        else if (Input.GetKeyUp(KeyCode.H)) {
            GameObject cameraGO = GameObject.Find("Background Camera");
            init_ViewController viewScript = cameraGO.GetComponent<init_ViewController>();
            viewScript.didChangeSelectedObject("b102|||3");
        }
        else if (Input.GetKeyDown(KeyCode.A)) {
            GameObject hiltRef = GameObject.Find("hilt");
            GameObject myhiltRef = GameObject.Find("MySaber");
            if (hiltRef != null) {
                Vector3 orgHiltPos = Vector3.zero;
                Transform[] objectsInChildren = myhiltRef.GetComponentsInChildren<Transform>();
                foreach (Transform objectInChildren in objectsInChildren) {
                    Debug.Log("childddd name: " + objectInChildren.name);
                    if (objectInChildren.name == "hilt") {
                        orgHiltPos = objectInChildren.position;
                        Destroy(objectInChildren.gameObject);

                    }
                }
                // The A key swaps the hilt under MySaber for a "hilt03" resource, keeping the old
                // world position and renaming it "hilt" so the lookups by name still find it.
                hiltRef = (GameObject)Instantiate(Resources.Load("hilt03"));
                hiltRef.transform.localScale = new Vector3(7.3f, 7.3f, 41f);
                hiltRef.transform.parent = GameObject.Find("MySaber").transform;
                hiltRef.transform.position = orgHiltPos;
                hiltRef.name = "hilt";
            }
        }


        if (Input.touchCount > 0) {
            // Release resets rotate mode and drag distance before the raycast, so the tilt pose
            // resumes even when the tap misses everything.
            if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                isInRotateMode = false;
                userMoveDistance = 0;
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit)) {
                    if (hit.collider.gameObject.name.Equals("Cylinder")) {
                        handleSaberTap(hit);
                    }
                    else if (hit.collider.gameObject.name.Equals("saber")) {
                        if (isDualSaber) {
                            GameObject saberRef = GameObject.Find("saber");
                            saberScript2 saberScript = saberRef.GetComponent<saberScript2>();
                            if (saberScript.saberOn) {
                                saberScript.saberOn = false;
                                isSaberOn = false;
                                setHiltEmissionState(false);
                            }
                            else {
                                saberScript.saberOn = true;
                                isSaberOn = true;
                                setHiltEmissionState(true);
                            }
                            Debug.Log("should send method touch ended");
                            #if UNITY_IOS
                            _SendSaberStatus(isSaberOn ? "1" : "0");
                            #endif
                            #if UNITY_ANDROID
                            using (AndroidJavaClass jc = new AndroidJavaClass(AccelerometerInput.classToCallAndroid)) {
                                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("ctx")) {
                                    jo.Call("_SendSaberStatus", isSaberOn ? "1" : "0");
                                }
                            }
                            #endif
                            swingCooldown = 0.23f;
                            Debug.Log(" You just hit " + hit.collider.gameObject.name);
                        }
                        else {
                            // With several objects tagged "saber", each one is flipped in turn.
                            // isSaberOn ends with the last one's state, and the status is sent
                            // once per object.
                            GameObject[] sabers = GameObject.FindGameObjectsWithTag("saber");
                            foreach (GameObject saber in sabers) {
                                saberScript2 saberScript = saber.GetComponent<saberScript2>();
                                if (saberScript.saberOn) {
                                    saberScript.saberOn = false;
                                    isSaberOn = false;
                                    setHiltEmissionState(false);
                                }
                                else {
                                    saberScript.saberOn = true;
                                    isSaberOn = true;
                                    setHiltEmissionState(true);
                                }
                                Debug.Log("should send method");
                                #if UNITY_IOS
                                _SendSaberStatus(isSaberOn ? "1" : "0");
                                #endif
                                #if UNITY_ANDROID
                                using (AndroidJavaClass jc = new AndroidJavaClass(AccelerometerInput.classToCallAndroid)) {
                                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("ctx")) {
                                        jo.Call("_SendSaberStatus", isSaberOn ? "1" : "0");
                                    }
                                }
                                #endif
                                swingCooldown = 0.23f;
                                Debug.Log(" You just hit " + hit.collider.gameObject.name);
                            }
                        }
                    }
                    else {
                        string moveShieldClickedName = null;
                        if (hit.collider.gameObject.name.Equals("Shield_blue")) {
                            moveShieldClickedName = hit.collider.gameObject.name;
                            Debug.Log("Shield blue");
                        }
                        else if (hit.collider.gameObject.name.Equals("Shield_green")) {
                            Debug.Log("Shield green");
                            moveShieldClickedName = hit.collider.gameObject.name;
                        }
                        else if (hit.collider.gameObject.name.Equals("Shield_red")) {
                            Debug.Log("Shield red");
                            moveShieldClickedName = hit.collider.gameObject.name;
                        }
                        else if (hit.collider.gameObject.name.Equals("Shield_yellow")) {
                            Debug.Log("Shield yellow");
                            moveShieldClickedName = hit.collider.gameObject.name;
                        }
                        if (moveShieldClickedName != null) {
                            btnPressed_moveShield(moveShieldClickedName);
                        }
                    }
                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Began) {

                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit)) {
                    if (hit.collider.gameObject.name.Equals("saber") || hit.collider.gameObject.name.Equals("RotatingPath")) {
                        isInRotateMode = true;
                        lastPosition = Input.GetTouch(0).position;
                        Debug.Log("Touch Began - You just clicked " + hit.collider.gameObject.name);
                    }
                }
            }
            else {

                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit)) {
                    if (hit.collider.gameObject.name.Equals("saber") || hit.collider.gameObject.name.Equals("RotatingPath")) {
                        isInRotateMode = true;
                        if (myhilt == null) {
                            myhilt = GameObject.Find("MySaber");
                        }
                        if (myhilt != null) {
                            // Drag rotation uses the horizontal pixel change since the last frame,
                            // times deltaTime times 40. At 60 fps a 30-pixel move gives about 20
                            // degrees, negated on touch but not with the mouse. Resetting
                            // lastPosition here keeps each step incremental.
                            userMoveDistance = Input.GetTouch(0).position.x - lastPosition.x;
                            Debug.Log("user moved distance: " + userMoveDistance);
                            myhilt.transform.RotateAround(transform.position, transform.up, userMoveDistance * Time.deltaTime * 40 * -1);
                            lastPosition = Input.GetTouch(0).position;
                        }
                        Debug.Log("Touch Moved - You just clicked " + hit.collider.gameObject.name);
                        // Dragging pushes the swing cooldown back so that the hand movement is not
                        // reported as a swing.
                        swingCooldown = 0.2f;
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0)) {
            isInRotateMode = false;
            userMoveDistance = 0;

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
                if (hit.collider.gameObject.name.Equals("Cylinder")) {
                    handleSaberTap(hit);
                }
                else if (hit.collider.gameObject.name.Equals("saber")) {
                    if (isDualSaber) {
                        GameObject saberRef = GameObject.Find("saber");
                        saberScript2 saberScript = saberRef.GetComponent<saberScript2>();
                        if (saberScript.saberOn) {
                            saberScript.saberOn = false;
                            isSaberOn = false;
                            setHiltEmissionState(false);
                        }
                        else {
                            saberScript.saberOn = true;
                            isSaberOn = true;
                            setHiltEmissionState(true);
                        }
                    }
                    else {
                        GameObject[] sabers = GameObject.FindGameObjectsWithTag("saber");
                        foreach (GameObject saber in sabers) {
                            saberScript2 saberScript = saber.GetComponent<saberScript2>();
                            if (saberScript.saberOn) {
                                saberScript.saberOn = false;
                                isSaberOn = false;
                                setHiltEmissionState(false);
                            }
                            else {
                                saberScript.saberOn = true;
                                isSaberOn = true;
                                setHiltEmissionState(true);
                            }
                        }
                    }

                    Debug.Log(" You just clicked " + hit.collider.gameObject.name);
                    swingCooldown = 0.2f;
                }
                else {
                    string moveShieldClickedName = null;
                    if (hit.collider.gameObject.name.Equals("Shield_blue")) {
                        moveShieldClickedName = hit.collider.gameObject.name;
                        Debug.Log("Shield blue");
                    }
                    else if (hit.collider.gameObject.name.Equals("Shield_green")) {
                        Debug.Log("Shield green");
                        moveShieldClickedName = hit.collider.gameObject.name;
                    }
                    else if (hit.collider.gameObject.name.Equals("Shield_red")) {
                        Debug.Log("Shield red");
                        moveShieldClickedName = hit.collider.gameObject.name;
                    }
                    else if (hit.collider.gameObject.name.Equals("Shield_yellow")) {
                        Debug.Log("Shield yellow");
                        moveShieldClickedName = hit.collider.gameObject.name;
                    }
                    if (moveShieldClickedName != null) {
                        btnPressed_moveShield(moveShieldClickedName);
                    }
                }
            }
        }
        else if (Input.GetMouseButtonDown(0)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
                if (hit.collider.gameObject.name.Equals("saber") || hit.collider.gameObject.name.Equals("RotatingPath")) {
                    lastPosition = Input.mousePosition;
                }
            }
        }
        else if (Input.GetMouseButton(0)) {
            isInRotateMode = true;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
                if (hit.collider.gameObject.name.Equals("saber") || hit.collider.gameObject.name.Equals("RotatingPath")) {
                    if (isDualSaber) {
                        GameObject saberRef = GameObject.Find("saber");
                        saberScript2 saberScript = saberRef.GetComponent<saberScript2>();
                    }
                    else {
                        if (myhilt == null) {
                            myhilt = GameObject.Find("MySaber");
                        }
                        if (myhilt != null) {
                            userMoveDistance = Input.mousePosition.x - lastPosition.x;
                            Debug.Log("user moved distance: " + userMoveDistance);
                            myhilt.transform.RotateAround(transform.position, transform.up, userMoveDistance * Time.deltaTime * 40);
                            lastPosition = Input.mousePosition;
                        }
                    }

                    Debug.Log(" You just clicked " + hit.collider.gameObject.name);
                    swingCooldown = 0.2f;
                }
            }
        }

        if (isSaberOn && !isMoveGameOn) {
            var accSensitivity = 0.9f; //Sensitivity of detection.

            // swingCooldown only counts down while the saber is on and no move game runs. Taps and
            // drags set it to about 0.2 seconds so that the phone movement caused by touching is
            // not taken as a swing.
            swingCooldown -= Time.deltaTime;

            if (swingCooldown <= 0) {
                float accY_diff, accX_diff;
                // The differences are previous minus current. A positive X difference means the
                // reading dropped since the last frame, and that is what isRight means here. For
                // example, last X 0.5 and current X -0.6 give 1.1, which is above the 0.9
                // sensitivity and is reported as a hit.
                accY_diff = acc_last_y - accY;
                accX_diff = acc_last_x - accX;

                bool isRight = accX_diff > 0;
                bool isUp = accY_diff > 0;
                bool didDetectMovement = false;
                var swingDelay = 0.2f;

                // The vertical hit check runs before the left/right checks and sets
                // didDetectMovement, so a qualifying upward jerk always wins over a sideways one
                // in the same frame.
                if (accY_diff > 0.22) {
                    // This condition is true for every value, because any number is above -0.25 or
                    // below 0.25. A vertical difference over 0.22 alone decides the hit path.
                    // Tightening it to an AND would change which gestures count as hits.
                    if (accX_diff > -0.25 || accX_diff < 0.25) {

                        anim.enabled = true;
                        if (isDualSaber == false) {
                            anim.Play("anim_close_saber");
                        }
                        else {
                            anim.Play("anim_rotation_dual");
                        }

                        Debug.Log("should send method");
                        #if UNITY_IOS
                        _SendHitSound();
                        #endif
                        #if UNITY_ANDROID
                        using (AndroidJavaClass jc = new AndroidJavaClass(AccelerometerInput.classToCallAndroid)) {
                            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("ctx")) {
                                jo.Call("_SendHitSound");
                            }
                        }
                        #endif


                        didDetectMovement = true;
                        swingCooldown = swingDelay;
                    }
                }
                if (!didDetectMovement) {
                    if (isRight) {
                        if (accX_diff > accSensitivity) {
                            Debug.Log("should send method");
                            #if UNITY_IOS
                            _SendHitSound();
                            #endif
                            #if UNITY_ANDROID
                            using (AndroidJavaClass jc = new AndroidJavaClass(AccelerometerInput.classToCallAndroid)) {
                                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("ctx")) {
                                    jo.Call("_SendHitSound");
                                }
                            }
                            #endif
                            didDetectMovement = true;
                            swingCooldown = swingDelay;
                        }
                        else if (accX_diff > 0.3) {
                            didDetectMovement = true;
                            Debug.Log("should send method");
                            #if UNITY_IOS
                            _SendSwingSound();
                            #endif
                            #if UNITY_ANDROID
                            using (AndroidJavaClass jc = new AndroidJavaClass(AccelerometerInput.classToCallAndroid)) {
                                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("ctx")) {
                                    jo.Call("_SendSwingSound");
                                }
                            }
                            #endif
                            swingCooldown = swingDelay;
                        }
                    }
                    else {
                        if (accX_diff < -1 * accSensitivity) {
                            didDetectMovement = true;
                            Debug.Log("should send method");

                            #if UNITY_IOS
                            _SendHitSound();
                            #endif
                            #if UNITY_ANDROID
                            using (AndroidJavaClass jc = new AndroidJavaClass(AccelerometerInput.classToCallAndroid)) {
                                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("ctx")) {
                                    jo.Call("_SendHitSound");
                                }
                            }
                            #endif
                            swingCooldown = swingDelay;
                        }
                        else if (accX_diff < -0.3) {
                            didDetectMovement = true;
                            Debug.Log("should send method");
                            #if UNITY_IOS
                            _SendSwingSound();
                            #endif
                            #if UNITY_ANDROID
                            using (AndroidJavaClass jc = new AndroidJavaClass(AccelerometerInput.classToCallAndroid)) {
                                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("ctx")) {
                                    jo.Call("_SendSwingSound");
                                }
                            }
                            #endif
                            swingCooldown = swingDelay;
                        }
                    }
                }

                if (!didDetectMovement) {
                    if (isUp) {
                        if (accY_diff > accSensitivity) {
                            Debug.Log("should send method");
                            #if UNITY_IOS
                            _SendHitSound();
                            #endif
                            #if UNITY_ANDROID
                            using (AndroidJavaClass jc = new AndroidJavaClass(AccelerometerInput.classToCallAndroid)) {
                                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("ctx")) {
                                    jo.Call("_SendHitSound");
                                }
                            }
                            #endif
                            swingCooldown = swingDelay;
                        }
                    }
                    else {
                        if (accY_diff < -0.3) {
                            Debug.Log("should send method");
                            #if UNITY_IOS
                            _SendSwingSound();
                            #endif
                            #if UNITY_ANDROID
                            using (AndroidJavaClass jc = new AndroidJavaClass(AccelerometerInput.classToCallAndroid)) {
                                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("ctx")) {
                                    jo.Call("_SendSwingSound");
                                }
                            }
                            #endif
                            swingCooldown = swingDelay;
                        }
                    }
                }
            }

            // The last readings are stored even when no swing was detected, so every comparison is
            // between consecutive frames. That makes detection depend on frame rate, which Awake
            // fixes at 60.
            acc_last_x = accX;
            acc_last_y = accY;
        }
        else {
            // Outside the swing branch the difference is taken from 0, so accX_diff is simply
            // -accX. The test below fires on the frame the X reading drops below -0.6, for example
            // from -0.5 to -0.7, and again only once it has come back above -0.6. The last reading
            // is kept for that, and swing detection goes on from it when the saber is switched
            // back on.
            float accY_diff, accX_diff;
            accY_diff = 0 - accY;
            accX_diff = 0 - accX;

            if (accX_diff > 0.6 && acc_last_x >= -0.6) {
                anim.enabled = true;
                Debug.Log("should send method");
                #if UNITY_IOS
                _SendHitSound();
                #endif
                #if UNITY_ANDROID
                using (AndroidJavaClass jc = new AndroidJavaClass(AccelerometerInput.classToCallAndroid)) {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("ctx")) {
                        jo.Call("_SendHitSound");
                    }
                }
                #endif
            }
            acc_last_x = accX;
            acc_last_y = accY;
        }
    }

    /// <summary>
    /// Fully qualified name of the Android Java class whose static "ctx" field receives every host
    /// call below. Renaming or moving that activity on the Java side silently breaks every
    /// back-button, sound and status call, because AndroidJavaClass resolves the name by string at
    /// run time.
    /// </summary>
    private static String classToCallAndroid = "melnobex.io.lightsaber3d.MainActivity";
}
