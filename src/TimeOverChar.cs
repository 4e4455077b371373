/*
 * Alternates the character sprite between the frames "overAni1" and "overAni0" each time an
 * animation event calls AnimationEvent. The index wraps after 1, and the sprite is reassigned only
 * when the index changes. OnEnable shows the current frame.
 */
using UnityEngine;

public class TimeOverChar : MonoBehaviour
{
    public UISprite charSpr;
    private string[] _sprName;
    private int _index;
    private int _tempIdx;

	void Awake()
	{
        _sprName = new string[2];
		_sprName[0] = "overAni1";
		_sprName[1] = "overAni0";
		_index = 0;
		_tempIdx = 0;
	}

	void OnEnable()
	{
		charSpr.spriteName = _sprName[_index];
	}

	public void AnimationEvent()
	{
		_index++;

		if(_index >= 2)
		{
			_index = 0;
		}

		if(_tempIdx != _index)
		{
			charSpr.spriteName = _sprName[_index];
			_tempIdx = _index;
		}
	}
}
