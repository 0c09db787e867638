/*
 * Grows and shrinks one or two saber blades each frame, with the M key toggling between on and
 * off. Start chooses a single or dual layout from the stored "hiltID" and finds a "trail" child
 * under the main blade; Update depends on those fields being set. Each frame both blades first get
 * a width flicker, then ease toward full scale when on or toward a retracted scale when off. The
 * trail renderer is shown once a blade is mostly extended and hidden while off. In dual mode the
 * blades retract only to a y scale of 0.53 rather than 0.
 */
using UnityEngine;

public class saberScript2 : MonoBehaviour {

	GameObject blade;
	GameObject trail;
    public bool saberOn;
	float saberWidth;
    bool isDualSaber;
    GameObject blade_dual;
    public float maxLightIntensity = 30;
    void Start () {

        // Only "h105" on a weapon that has a Saber_top looks up Saber_top and Saber_bottom; every
        // other weapon uses a direct "blade" child.
        string hiltID = PlayerPrefs.GetString("hiltID");
        Transform saber_top = this.transform.Find("Saber_top");

        if (hiltID.Equals("h105") && saber_top != null)
        {
            blade = saber_top.Find("blade").gameObject;
            Transform saber_bottom = transform.Find("Saber_bottom");

            // Dual saber.
            isDualSaber = true;
            blade_dual = saber_bottom.Find("blade (1)").gameObject;
        }
        else
        {
            blade = transform.Find("blade").gameObject;
            isDualSaber = false;
        }

		
		// Searches every descendant of the main blade, inactive ones included; if none is named
		// "trail", the field stays null and Update skips all trail toggling. The second blade is
		// never searched, so both blades share this one trail.
		trail = findObjectInChilds(blade,"trail");
	}
	

	/// <summary>
	/// Returns the first Transform whose name matches, including the given object itself, or null
	/// when there is no match.
	/// </summary>
	static GameObject findObjectInChilds(GameObject gameObject, string gameObjectName)
	{
		Transform[] array = gameObject.GetComponentsInChildren<Transform>(true);
		foreach(Transform transform in array)
		{
			if( transform.name == gameObjectName)
			{
				return transform.gameObject;
			}
		}
		return null;
	}
	// Update is called once per frame
	void Update () {

        // Shrinks x and z by 3 units per second, then bumps them up by 0.15 whenever x falls below
        // 1. For example, at x = 1.0 with deltaTime 0.02, x becomes 0.94, then 1.09, and the
        // on-state Lerp below pulls it to about 1.072.
        blade.transform.localScale -= new Vector3 (Time.deltaTime * 3,0,Time.deltaTime * 3);
        if(blade.transform.localScale.x < 1) {
            blade.transform.localScale += new Vector3(0.15f,0,0.15f);
        }

        if (isDualSaber && blade_dual != null) {
            blade_dual.transform.localScale -= new Vector3(Time.deltaTime * 3, 0, Time.deltaTime * 3);
            if (blade_dual.transform.localScale.x < 1)
            {
                blade_dual.transform.localScale += new Vector3(0.15f, 0, 0.15f);
            }
        }

        // M flips saberOn; because the field is public, its starting value comes from the
        // inspector.
        if (Input.GetKeyDown(KeyCode.M))
        {
            if (saberOn)
            {
                saberOn = false;
            }
            else
            {
                saberOn = true;
            }
        }
        if (saberOn)
        {
			
            blade.transform.localScale = Vector3.Lerp(blade.transform.localScale, Vector3.one, Time.deltaTime * 10);
            // The trail appears only once the blade is past 0.5 of its length in dual mode or 0.9
            // in single mode, so it does not show on a barely drawn blade.
            if(blade.transform.localScale.y > (isDualSaber? 0.5: 0.9)  && trail != null && !trail.GetComponent<Renderer>().enabled) {
                trail.GetComponent<Renderer>().enabled = true;
            }

            if (isDualSaber && blade_dual != null) {
                blade_dual.transform.localScale = Vector3.Lerp(blade_dual.transform.localScale, Vector3.one, Time.deltaTime * 10);
                if (blade_dual.transform.localScale.y > (isDualSaber ? 0.5 : 0.9) && trail != null && !trail.GetComponent<Renderer>().enabled)
                {
                    trail.GetComponent<Renderer>().enabled = true;
                }
            }
        }
        else
        {
            if(trail != null && trail.GetComponent<Renderer>().enabled) {
                trail.GetComponent<Renderer>().enabled = false;
            }
            // Eases x and z back to 1 and y to 0.53 (dual) or 0 (single). A factor of 10 *
            // deltaTime closes about 20% of the remaining gap per frame at deltaTime 0.02.
            blade.transform.localScale = Vector3.Lerp(blade.transform.localScale, new Vector3(1, (isDualSaber ? 0.53f : 0), 1), Time.deltaTime * 10);
            if (isDualSaber && blade_dual != null) {
                blade_dual.transform.localScale = Vector3.Lerp(blade_dual.transform.localScale, new Vector3(1, (isDualSaber ? 0.53f : 0), 1), Time.deltaTime * 10);
            }
        }
	}
	 
}
