/*
 * Draws a saber as a two-point LineRenderer from startpos to endpos, with a flickering width and a
 * light. Alpha1 toggles it: when on, endpos eases back to its recorded extended position and the
 * light rises to at least 3; when off, endpos eases onto startpos and the light fades.
 */
using UnityEngine;

public class saberscript : MonoBehaviour {

	private LineRenderer linerend;
	public Transform startpos;
	public Transform endpos;
    public Light saberLight;
	private Vector3 extendToEnd;
	private float saberWidth = 0.25f;
	private bool saberOn = true;



	// Use this for initialization
	void Start()
	{
		linerend = GetComponent<LineRenderer>();
		// Records the extended tip position so that switching back on can restore it after a
		// retraction.
		extendToEnd = endpos.localPosition;
		
		
	}
	// Update is called once per frame
	void Update()
	{
		
		linerend.SetPosition(0, startpos.localPosition);
		linerend.SetPosition(1, endpos.localPosition);
		// Width drains at 0.5 per second and jumps by 0.05 whenever it drops below 0.23, so it
		// flickers between roughly 0.23 and 0.28.
		saberWidth -= Time.deltaTime * 0.5f;
		if (saberWidth < 0.23f)
		{
			saberWidth += 0.05f;
		}

		linerend.SetWidth(saberWidth, saberWidth);

		if (Input.GetKeyDown(KeyCode.Alpha1))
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
			endpos.localPosition = Vector3.Lerp(endpos.localPosition, extendToEnd, Time.deltaTime * 10);
			if (saberLight.intensity < 3)
			{
				saberLight.intensity += Time.deltaTime * 10;
			}


		}
		else
		{
			endpos.localPosition = Vector3.Lerp(endpos.localPosition, startpos.localPosition, Time.deltaTime * 10);
			saberLight.intensity -= Time.deltaTime * 10;
		}


		
	}
}
