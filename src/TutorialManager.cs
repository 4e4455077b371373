/*
 * Holds the tutorial step counter as a per-scene singleton and forwards it to the TutoPanel found
 * by Init, which must run before SetTutoCount or TutoEnd. SetTutoCount, TutoComplate and TutoEnd
 * do nothing while isTuto is false.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {
	
	GameObject _tutoPanel;
	TutoPanel _tutoPanelScr;
	
	public int _count;
	public bool isTuto;
		
     static TutorialManager _instance; 
     public static TutorialManager Instance
     {
          get { return _instance; }
     }	
	
	public int TutoCount{
		get { return _count; }
		set { _count = value; }
	}
	
	void Awake ()
     {		
          if (_instance == null)
               _instance = this;
          else
               Destroy( gameObject );
     }
	
	public void Init(){
		_tutoPanel = GameObject.FindGameObjectWithTag("Tutorial");
		_tutoPanelScr = _tutoPanel.GetComponent<TutoPanel>();	
	}	
	public void SetTutoCount(){
		if(!isTuto)return;
		
		_tutoPanelScr.SetTutoCount(_count);
	}
	
	// 튜토리얼 끝난 체크
	public void TutoComplate(int cnt){
		
		Debug.Log("Tuto Count : " + cnt);
		if(!isTuto)return;
		
		// Advances only when cnt is the current step, so repeated or out-of-order completions are
		// ignored; at step 2, TutoComplate(2) moves to step 3 and a second call does nothing.
		if(_count == cnt){
			_count++;
		}		
	}
	
	public void TutoEnd(){
		if(!isTuto)return;
		
		_tutoPanelScr.SetTutoEnd();		
	}
	public void SaveTuto(int cnt){
		DataManager.Instance.SaveTuto(cnt+1);	
		
		int num = cnt + 1;
		Debug.Log("SaveTuto : " + num);
	}
	
}
