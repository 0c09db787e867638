using UnityEngine;
using System;
using System.Globalization;

public class ItemObject {

	public String objectId;
	public String objectName;
	public int objectType; //base=0 variant = 1
	public bool isDeleted; // deleted = true
	public bool isDualSaber; // dual saber = true

	public String objectScale;
	public String objectPosition;
	public String color;
	public String shadowColor_start;
	public String shadowColor_end;

	public String objectRotation;

	public String image_2d_name;
	public String displayName; //the name displayed in the actual game, same for base models and variants
	public int availabilityStatus; //0 = available for purchase, 1 = already purchased (from server), 2 = admin assigned, 3 = default

	void Start () {
	
	}
	
	void Update () {
	
	}


	/// <summary>
	/// Parses "x,y,z" such as "0.5,1,2", with a point as the decimal separator on every device;
	/// parts past the third are ignored, and fewer than three give (1,1,1). A non-numeric part
	/// makes float.Parse throw.
	/// </summary>
	public Vector3 getVector3FromString(String str){
		String[] splitString = str.Split(","[0]);
		if(splitString.Length > 2){
			Vector3 res = new Vector3(float.Parse(splitString[0], CultureInfo.InvariantCulture), float.Parse(splitString[1], CultureInfo.InvariantCulture), float.Parse(splitString[2], CultureInfo.InvariantCulture));
			return res;
		}

		return Vector3.one;
	}
}
