/*
 * Exposes one action that asks DataManager to delete all stored data.
 */
using UnityEngine;

public class DeleteMyInfo : MonoBehaviour {
	
	GameObject _popupBtn;
	GameObject _loadingProgress;

	
	public void DeleteMyData()
	{
		DataManager.Instance.DataAllDelete();
	}
}
