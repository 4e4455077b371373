/*
 * Binds the option popup's vibration and sound toggles to SystemManager. Start writes the label
 * texts and loads each toggle from the current setting. When VibrationCheck and SoundCheck are
 * invoked, they pass the toggle's current value to VibrateSetting and AudioSetting.
 */
using UnityEngine;

public class Option : MonoBehaviour
{
	private Transform			_myTrans;
	private UILabel				_lbVibration, _lbSound;
	private UIToggle			_virationChk;
	private UIToggle			_soundChk;
	
	void Awake() {
		_myTrans = gameObject.transform;
		_lbVibration = _myTrans.FindChild("lbvibration").GetComponent<UILabel>();
		_lbSound = _myTrans.FindChild("lbsound").GetComponent<UILabel>();
		_virationChk = _myTrans.FindChild("virationChk").GetComponent<UIToggle>();
		_soundChk = _myTrans.FindChild("soundChk").GetComponent<UIToggle>();
	}

	void Start () {
		_lbVibration.text = DataManager.Instance.GetTextData(74);
		_lbSound.text = DataManager.Instance.GetTextData(73);
		_virationChk.value = SystemManager.Instance.IsVibrate;
		_soundChk.value = SystemManager.Instance.IsSound;
	}

	public void VibrationCheck() {
		SystemManager.Instance.VibrateSetting(_virationChk.value);
	}

	public void SoundCheck() {
		SystemManager.Instance.AudioSetting(_soundChk.value);
	}
}
