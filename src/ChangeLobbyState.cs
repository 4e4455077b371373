/*
 * Switches LobbyManager to a stored lobby state once the frame time summed in Update passes the
 * delay given to SetLobby; a negative time means nothing is pending.
 */
using UnityEngine;

public class ChangeLobbyState{
	int _wait = -1;
	
	float _time = -1;
	float _interval;
	
	public void SetLobby( int state, float time)
	{
		_wait = state;
		_time = time;
	}
	
	public void Update(float deltaTime)
	{
		if(_time < 0)
		{
			return;
		}
		
		_interval += deltaTime;
		
		// The test is strictly greater, so a zero delay fires on the first Update with a positive
		// deltaTime.
		if(_interval > _time)
		{
			LobbyManager.Instance.LobbyState = _wait;
			_interval = 0;
			_time = -1;
			_wait = -1;
		}
	}	
}
