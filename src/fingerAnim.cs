using UnityEngine;

public class fingerAnim : MonoBehaviour {
	public int	index;	// 0 : tap , 1 : swipe, 2 : sword swipe
	
	Animator _fingerAnim;
	
	void Awake(){
		_fingerAnim = GetComponent<Animator>();
	}
	
	/// <summary>
	/// state picks tap, swipe or sword swipe; tutoPlay turns true one second later and false again
	/// when disabled, which also cancels a pending turn.
	/// </summary>
	void OnEnable(){
		_fingerAnim.SetInteger("state" , index);
		
		Invoke("TutoPlay" , 1f);
	}
	
	void OnDisable(){
		CancelInvoke();
		GameManager.Instance.tutoPlay = false;
	}
	
	void TutoPlay(){
		GameManager.Instance.tutoPlay = true;
	}
}
