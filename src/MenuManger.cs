/*
 * Loads the scene named Loading when singleBtnClicked runs.
 */
using UnityEngine;

public class MenuManger : MonoBehaviour {

	public UIButton singleBtn;
	public UIButton networkBtn;
	
	public void singleBtnClicked(){
		Application.LoadLevel("Loading");
	}

}
