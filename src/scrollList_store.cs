using UnityEngine;
using System.Collections.Generic;

public class scrollList_store : MonoBehaviour {

	public List<StoreItem> storeItemList;
	public SimpleObjectPool objectPool;

    // Use this for initialization
    void Start () {

        RefreshDisplay();

    }

    void Update () {
	
	}

	public void RefreshDisplay(){

		// The cells of an earlier call go, so each item keeps one cell.
		foreach (Transform child in objectPool.transform)
		{
			Destroy(child.gameObject);
		}
		addCells ();
	}

	//adds the cells in scroll view
	private void addCells()
	{
		// Each call takes one pooled object per item.
		for (int i = 0; i < storeItemList.Count; i ++)
		{
			StoreItem item = storeItemList [i];

			GameObject go = objectPool.GetObject ();
			Cell_store cell = go.GetComponent<Cell_store> ();
			cell.setup_cell (item, this);

		}

	}

}
