/*
 * Holds item slot fields only; it defines no methods that use them.
 */
using UnityEngine;

public class ItemInfo : MonoBehaviour {

	public int itemIndex;
	public int itemQt;
	
	Transform _myTrans;
	UIToggle _itemToggle;
	UILabel _lbQuantity;
	UISprite _itemSpr;
	ItemPanel _itemPanel;	
	Transform _icon;
	UILabel _cost;
}
