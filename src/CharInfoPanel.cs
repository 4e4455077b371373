/*
 * Plays the post-match experience animation for each equipped character slot and then writes the
 * results back to the saved data. Start fills each slot's frame, portrait, level label, name and
 * exp slider from DataManager. Update then runs CharInfoProgress steps that raise exp and level
 * until the count given by SetResultCharInfo is used up. ShowBtn then launches one save coroutine
 * per occupied slot. Once _updataCount reaches CHAR_COUNT, the parent's ResultBtn is set to its
 * win or lose state according to type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharInfoPanel : MonoBehaviour
{
	GameObject _popupBtn;
	GameObject _loadingProgress;

	public UISlider[] slider;
	public UILabel[] lbLv;
	public UILabel[] lbName;
	public UISprite[] sprFrame;
	public UISprite[] sprChr;
	public GameObject[] lvUpObj;
	public GameObject[] expObj;
	public int type;

	/// <summary>
	/// Per-slot working copies, indexed like charDataList. _level is zero-based and _expUpdate
	/// holds the exp value being animated.
	/// </summary>
	int[] _charPid = new int[DataManager.CHAR_COUNT];
	int[] _charId = new int[DataManager.CHAR_COUNT];
	int[] _level = new int[DataManager.CHAR_COUNT];
	int[] _expUpdate = new int[DataManager.CHAR_COUNT];

	/// <summary>
	/// _upExp is the number of exp steps requested by SetResultCharInfo, and _expCount is how many
	/// steps have run so far.
	/// </summary>
	int _upExp;
	int _expCount;

	bool _showCharInfo;
	bool _updateStart;


	/// <summary>
	/// Counts slots that are finished: each empty slot adds one, and each inventory entry saved by
	/// OnExpUpdate adds one.
	/// </summary>
	int _updataCount;

	// Use this for initialization
	void Start () 
	{
		for (int i = 0; i < DataManager.CHAR_COUNT; i++)
		{
			lvUpObj[i].SetActive(false);

			// A characterId of 0 marks an empty slot, which shows blank sprites and zero values.
			if (DataManager.Instance.myData.charDataList[i].characterId == 0)
			{
				sprFrame[i].spriteName = "com_dino_blank";
				sprChr[i].spriteName = "com_dino_blank";
				_charId[i] = 0;
				_charPid[i]=0;
				_level[i] = 0;
				_expUpdate[i] = 0;
				lbLv[i].text = "0";
				lbName[i].text = string.Empty;
				slider[i].value = 0f;
			}
			else
			{
				int cCnt = 0;
				int gCnt = 0;
				int charId = DataManager.Instance.myData.charDataList[i].characterId;

				//장착된 캐릭터의 프레임색을 구한다.(일반 - 앙팡테리블 -스탠더트)
				if (charId < 46)
				{
					if (charId >= 1 && charId < 16)
					{
						gCnt = 0;
						cCnt = charId;
					}
					else if (charId >= 16 && charId < 31)
					{
						gCnt = 1;
						cCnt = charId-15;
					}
					else if (charId >= 31 && charId < 46)
					{
						gCnt = 2;
						cCnt = charId-30;
					}
				}

				sprFrame[i].spriteName = "com_dino_frame"+gCnt;
				sprChr[i].spriteName = "com_dino"+cCnt +"_a";

				_charId[i] = DataManager.Instance.myData.charDataList[i].characterId;
				_charPid[i]=DataManager.Instance.myData.charDataList[i].pid;
				_level[i] = DataManager.Instance.myData.charDataList[i].level;
				_expUpdate[i] = DataManager.Instance.myData.charDataList[i].currExp;
				
				// The stored level is zero-based, so level 0 shows as "Lv. 1".
				lbLv[i].text = "Lv. " + (_level[i]+1);

				CharacterLevelData data = DataManager.Instance.characterLevelData(DataManager.Instance.myData.charDataList[i].characterId);

				// The fill is current exp over the exp needed for the current level, for example
				// 30 / 120 = 0.25.
				var fPos = (float)DataManager.Instance.myData.charDataList[i].currExp / (float)data.list[_level[i]].reqExp;
                slider[i].value = fPos;


				lbName[i].text = data.list[_level[i]].charName;
			}
		}

	}	


	bool _isPanelClick;
	/// <summary>
	/// The flag is never cleared, so a single click keeps the faster pace for the rest of the
	/// animation.
	/// </summary>
	public void OnPanelClick()
	{
		if(!_isPanelClick)
		{
			_isPanelClick = true;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Two steps run per frame, or eleven once the panel has been clicked.
		CharInfoProgress();
		CharInfoProgress();

		if(_isPanelClick)
		{
			CharInfoProgress();
			CharInfoProgress();
			CharInfoProgress();
			CharInfoProgress();
			CharInfoProgress();
			
			CharInfoProgress();
			CharInfoProgress();
			CharInfoProgress();
			CharInfoProgress();
		}
	}

	void CharInfoProgress()
	{
		// Before SetResultCharInfo is called both counters are 0, so one step runs. After that,
		// steps continue while _expCount is no greater than _upExp.
		if (_upExp >= _expCount)
		{
			for (int i = 0; i < DataManager.CHAR_COUNT; i++)
			{
				if (DataManager.Instance.myData.charDataList[i].characterId == 0)
				{
					expObj[i].SetActive(false);
				}
				else
				{
					CharacterLevelData data = DataManager.Instance.characterLevelData(DataManager.Instance.myData.charDataList[i].characterId);
					// A slot at or above this level has no exp bar shown and is no longer
					// advanced.
					int maxLv = data.list.Count - 1;

					// The maximum level is list.Count - 1.
					if (_level[i] >= maxLv)
					{
						expObj[i].SetActive(false);
					}
					else
					{
						// The exp must pass reqExp, not just equal it, before the level rises. The
						// count then restarts at 0 and the level-up marker is shown.
						if (_expUpdate[i] > data.list[_level[i]].reqExp)
						{
							_level[i]++;
							_expUpdate[i] = 0;
							lvUpObj[i].SetActive(true);
						}
						else
						{
							_expUpdate[i]++;
						}

						expObj[i].SetActive(true);

						lbLv[i].text = "Lv. " + (_level[i]+1);

						var fPos = (float)_expUpdate[i] / (float)data.list[_level[i]].reqExp;
						slider[i].value = fPos;
					}
				}
			}
			_expCount++;
			// Marks that at least one step has run, which both ShowBtn and the result-button check
			// require.
			_updateStart = true;

			
		}
		else
		{
			for(int i=0; i<DataManager.CHAR_COUNT; i++)
			{
				expObj[i].SetActive(false);
			}

			// This is reached only after the steps are used up and SetResultCharInfo has been
			// called.
			if (_showCharInfo&&_updateStart)
			{
				ShowBtn();
			}
		}
		

		// _updataCount reaches CHAR_COUNT when every slot is empty or saved. Type 0 gives the win
		// buttons, type 1 the lose buttons, and other values set nothing.
		if (_updataCount >= DataManager.CHAR_COUNT && _updateStart)
		{
			switch(type)
			{
			case 0:
				// Because this check runs on every step once the count is met, SetBtn is called
				// again on each later frame.
				transform.parent.FindChild("ResultBtn").GetComponent<ResultBtn>().SetBtn(ResultBtn.ResultState.WinState);
				break;
			case 1:
				transform.parent.FindChild("ResultBtn").GetComponent<ResultBtn>().SetBtn(ResultBtn.ResultState.LoseState);
				break;
			}
		}
	}

	void ShowBtn()
	{
		// Clearing the flag makes ShowBtn run only once per SetResultCharInfo call.
		_showCharInfo = false;
		for (int i = 0; i < DataManager.CHAR_COUNT; i++)
		{
			if (_charId[i] == 0)
			{
				_updataCount++;
			}
			else
			{
				// Saves are staggered by slot index. For example, slot 2 waits 0.2 s here plus 0.1
				// s inside OnExpUpdate.
				var timer = i * 0.1f;
				StartCoroutine(OnExpUpdate(_charId[i], _level[i], _expUpdate[i],timer));
			}
		}
	}
	public void SetResultCharInfo(int _exp)
	{
		_upExp = _exp;
		_showCharInfo = true;
	}

	public void ReExpUpdate()
	{
		if (_popupBtn != null)
			Destroy(_popupBtn);

		// Resetting the counter makes the result-button check wait again until every slot is
		// counted once more.
		_updataCount = 0;
		for (int i = 0; i < DataManager.CHAR_COUNT; i++)
		{
			if (_charId[i] == 0)
			{
				_updataCount++;
			}
			else
			{
				var timer = i * 0.1f;
				StartCoroutine(OnExpUpdate(_charId[i], _level[i], _expUpdate[i],timer));
			}
		}
	}

	IEnumerator OnExpUpdate(int charid, int charLevel, int charExp,float time)
	{
		yield return new WaitForSeconds(time);

		yield return new WaitForSeconds(0.1f);
		foreach(CharacterData charData in DataManager.Instance.myData.charDataList)
		{
			if(charData.characterId == charid)
			{
				// An equipped entry is written at position equip - 1 in charDataList. An inventory
				// entry is written at its own index field in invenDataList.
				DataManager.Instance.myData.charDataList[charData.equip-1].level = charLevel;
				DataManager.Instance.myData.charDataList[charData.equip-1].currExp = charExp;
			}
		}
		foreach(CharacterData charData in DataManager.Instance.myData.invenDataList)
		{
			if(charData.characterId == charid)
			{
				DataManager.Instance.myData.invenDataList[charData.index].level = charLevel;
				DataManager.Instance.myData.invenDataList[charData.index].currExp = charExp;
				// Only inventory matches add to the counter, so a character found only in
				// charDataList does not count toward finishing.
				_updataCount++;
			}
		}
		// DataSave runs after both lists are updated, and Load runs after it.
		DataManager.Instance.DataSave();
		DataManager.Instance.Load();
	}
}
