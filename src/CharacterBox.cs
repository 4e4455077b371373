using UnityEngine;

/// <summary>
/// Holds parallel arrays of icon and frame sprites, one pair per slot.
/// </summary>
public class CharacterBox : MonoBehaviour {

	public UISprite[]	charBoxSpr; //아이콘 넣을 오브젝트
	public UISprite[]	charFrame; // 프레임 넣을 오브젝트 
	
}
