/*
 * Sets a store cell's background image to the checked sprite, loaded from Resources each time
 * setup_cell runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cell_store : MonoBehaviour {

	public Button btn;
	public Image imgv_background;
	public GameObject go_storeItem;

	// Use this for initialization
	void Start () {

	}

	public void setup_cell(StoreItem item, scrollList_store scrl)
	{

		Sprite checkedSprite = Resources.Load<Sprite>("Sprites/storeItem_checked");

		imgv_background.sprite = checkedSprite;
	}

}
