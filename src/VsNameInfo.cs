/*
 * Fills the player and opponent name labels on each enable from DataManager.
 */
using UnityEngine;

public class VsNameInfo : MonoBehaviour {

	Transform _myTrans		= null;
	UILabel _playerName		= null;
	UILabel _enemyName		= null;
	
	void Awake()
	{
		_myTrans 	 = gameObject.transform;
		// Needs children named "playerName" and "enemyName".
		_playerName  = _myTrans.FindChild("playerName").GetComponent<UILabel>();
		_enemyName   = _myTrans.FindChild("enemyName").GetComponent<UILabel>();
		
	}
	
	void OnEnable()
	{
		_playerName.text = DataManager.Instance.myData.userID;
		
		// The opponent is the VS user's ID, fixed text in infinite mode, or otherwise the selected
		// stage.
		if(DataManager.Instance.gameMode == GameMode.VsGame)
		{
			_enemyName.text	 = DataManager.Instance.VSModeData.userID;
		}
		else if(DataManager.Instance.gameMode == GameMode.InfiniteGame)
		{
			_enemyName.text	 = "Infinite State";
		}
		else
		{
			// Shown as 1-based: SelectMapIndex 2 displays "Stage 3".
			_enemyName.text	 = "Stage " + (DataManager.Instance.SelectMapIndex + 1);
		}
	}
}
