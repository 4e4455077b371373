/*
 * Fills the versus screen with team sprites. Player slots come from the saved character list.
 * Enemy slots come from the selected map in single play or from the opponent's data in VS play; in
 * infinite mode they are hidden and _enemyAll is shown. Character IDs 1 to 45 fold onto sprite
 * numbers 1 to 15, so IDs 1, 16 and 31 all use "player1".
 */
using UnityEngine;

public class charPanel : MonoBehaviour {

	public GameObject _enemyAll;
	
	public UISprite[] _playerSpr 	= new UISprite[3];
	public UISprite[] _enemySpr		= new UISprite[3];
	int[] _enemyCharId				= new int[3];
	int[] _enemyCharLv				= new int[3];
	
	int _mapLevel		= 0;
	
	void Awake()
	{
		// Starts hidden; only the infinite branch of CreateEnemyVS turns it on.
		_enemyAll.SetActive(false);
	}
		
	void Start()
	{
		// Used below as an index into mapData.list.
		_mapLevel = DataManager.Instance.SelectMapIndex;
		
		CreatePlayerVS();
		CreateEnemyVS();
		
		
	}
	
	void CreatePlayerVS()
	{
		// Loops over CHAR_COUNT slots, so CHAR_COUNT must not exceed the three entries in
		// _playerSpr.
		for(int i=0; i<DataManager.CHAR_COUNT; i++)
		{
			// ID 0 marks an empty slot, which is hidden.
			if(DataManager.Instance.myData.charDataList[i].characterId == 0)
			{
				_playerSpr[i].gameObject.SetActive(false);
			}
			else
			{
				int tempIdx = 0;
				
				int indexChar = DataManager.Instance.myData.charDataList[i].characterId;
				
				// Subtracts 15 or 30 to fold the ID. For example, 20 becomes 5 and shows
				// "player5". An ID outside 1 to 45 keeps 0 and asks for "player0".
				if(indexChar >= 1 && indexChar < 16)
				{
					tempIdx = indexChar;
				}
				else if(indexChar >= 16 && indexChar < 31)
				{
					tempIdx = indexChar - 15;
				}
				else if(indexChar >= 31 && indexChar < 46)
				{
					tempIdx = indexChar - 30;
				}
					
				_playerSpr[i].spriteName = "player"+ tempIdx;
				_playerSpr[i].MakePixelPerfect();
			}
		}	
	}

	void CreateEnemyVS()
	{
		if(DataManager.Instance.gameMode == GameMode.VsGame)
		{
			_enemyAll.SetActive(false);
			
			VsGame();
		}
		else if(DataManager.Instance.gameMode == GameMode.InfiniteGame)
		{
			// 무한 모드
			_enemyAll.SetActive(true);
			
			_enemySpr[0].gameObject.SetActive(false);
			
			_enemySpr[1].gameObject.SetActive(false);
	
			_enemySpr[2].gameObject.SetActive(false);
		}
		else
		{
			_enemyAll.SetActive(false);
			
			SingleGame();
		}
	}
	
	/// <summary>
	/// Map enemy IDs are used as sprite numbers directly, without folding. An ID of 0 hides that
	/// slot after its name is set.
	/// </summary>
	void SingleGame()
	{
		_enemySpr[0].spriteName = "player" + DataManager.Instance.mapData.list[_mapLevel].enemyID_1;
		
		if(DataManager.Instance.mapData.list[_mapLevel].enemyID_1 == 0)
		{
			_enemySpr[0].gameObject.SetActive(false);
		}
		else
		{
			_enemySpr[0].MakePixelPerfect();
		}
		
		_enemySpr[1].spriteName = "player" + DataManager.Instance.mapData.list[_mapLevel].enemyID_2;
		
		if(DataManager.Instance.mapData.list[_mapLevel].enemyID_2 == 0)
		{
			_enemySpr[1].gameObject.SetActive(false);
		}
		else
		{
			_enemySpr[1].MakePixelPerfect();
		}
		
		_enemySpr[2].spriteName = "player" + DataManager.Instance.mapData.list[_mapLevel].enemyID_3;
		
		if(DataManager.Instance.mapData.list[_mapLevel].enemyID_3 == 0)
		{
			_enemySpr[2].gameObject.SetActive(false);
		}
		else
		{
			_enemySpr[2].MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Folds each of the opponent's three character IDs the same way as player IDs.
	/// </summary>
	void VsGame()
	{
		int tempIndex0 = 0;
		int tempIndex1 = 0;
		int tempIndex2 = 0;
		
		int indexChar0 = DataManager.Instance.VSModeData.CharID[0];
		int indexChar1 = DataManager.Instance.VSModeData.CharID[1];
		int indexChar2 = DataManager.Instance.VSModeData.CharID[2];
		
		if(indexChar0 >= 1 && indexChar0 < 16)
		{
			tempIndex0 = indexChar0;
		}
		else if(indexChar0 >= 16 && indexChar0 < 31)
		{
			tempIndex0 = indexChar0 - 15;
		}
		else if(indexChar0 >= 31 && indexChar0 < 46)
		{
			tempIndex0 = indexChar0 - 30;
		}
		
		if(indexChar1 >= 1 && indexChar1 < 16)
		{
			tempIndex1 = indexChar1;
		}
		else if(indexChar1 >= 16 && indexChar1 < 31)
		{
			tempIndex1 = indexChar1 - 15;
		}
		else if(indexChar1 >= 31 && indexChar1 < 46)
		{
			tempIndex1 = indexChar1 - 30;
		}		
		
		if(indexChar2 >= 1 && indexChar2 < 16)
		{
			tempIndex2 = indexChar2;
		}
		else if(indexChar2 >= 16 && indexChar2 < 31)
		{
			tempIndex2 = indexChar2 - 15;
		}
		else if(indexChar2 >= 31 && indexChar2 < 46)
		{
			tempIndex2 = indexChar2 - 30;
		}

	
						
		_enemySpr[0].spriteName = "player" + tempIndex0;
		
		// Checks the raw ID, not the folded one, to decide whether the slot is empty.
		if(DataManager.Instance.VSModeData.CharID[0] == 0)
		{
			_enemySpr[0].gameObject.SetActive(false);
		}
		else
		{
			_enemySpr[0].MakePixelPerfect();
		}
		
		_enemySpr[1].spriteName = "player" + tempIndex1;
		
		if(DataManager.Instance.VSModeData.CharID[1] == 0)
		{
			_enemySpr[1].gameObject.SetActive(false);
		}
		else
		{
			_enemySpr[1].MakePixelPerfect();
		}
		
		_enemySpr[2].spriteName = "player" + tempIndex2;
		
		if(DataManager.Instance.VSModeData.CharID[2] == 0)
		{
			_enemySpr[2].gameObject.SetActive(false);
		}
		else
		{
			_enemySpr[2].MakePixelPerfect();
		}
		
	}
	
}
