using UnityEngine;

/// <summary>
/// One entry of scrollList_store.storeItemList; each gives one cell.
/// </summary>
[System.Serializable]
public class StoreItem {

}
