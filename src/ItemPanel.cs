/*
 * A shared panel above the item slots that shows a default caption with the "item0" sprite. When a
 * slot calls SetDescription, it shows that text and sprite for 10 seconds, then Update restores
 * the default. ItemInit runs Init on every slot and on the bundle.
 */
using UnityEngine;

public class ItemPanel : MonoBehaviour {

	Transform _myTrans;
	UILabel _lbItem;
	UISprite _itemSpr;

	float _showItemTimer;

	public Item[] item;
	public ItemAll itemAll;

	// Use this for initialization
	void Awake () {

		_myTrans 		= transform;
		_lbItem 		= _myTrans.FindChild("lbItem").GetComponent<UILabel>();
		_itemSpr 		= _myTrans.FindChild("showItem").GetComponent<UISprite>();

		_lbItem.text 	= DataManager.Instance.GetTextData(67);
		_itemSpr.spriteName 	= "item0";

	}
	
	// Update is called once per frame
	void Update () {

		// Counts down with frame time; once the timer reaches zero or below, the default is
		// written again on every frame.
		if(_showItemTimer > 0)
		{
			_showItemTimer -= Time.deltaTime;
		}else
		{
			ShowItem();
		}
	}

	void ShowItem(){
		
		_lbItem.text 			= DataManager.Instance.GetTextData(67);
		_itemSpr.spriteName 	= "item0";
	}

	public void SetDescription(string txt, int idx){
		
		_lbItem.text 			= txt;
		_itemSpr.spriteName		= "item" + idx;
		_showItemTimer = 10;
	}

	public void ItemInit(){
		
		// The item array needs at least ITEM_COUNT entries, each in slot order, because slot i is
		// given index i.
		for (int i = 0; i < DataManager.ITEM_COUNT; i++) {
			item[i].Init(i);
		}
		
		itemAll.Init ();
	}
}
