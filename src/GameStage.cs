/*
 * Picks the background sprite from the current game mode.
 */
using UnityEngine;

public class GameStage : MonoBehaviour {

	public Sprite[] _bgSprite;
	public SpriteRenderer sprRenderer;
	// Use this for initialization
	void Start () 
	{
		// Single uses index 4, Vs uses 3 and Infinite uses 0. Any other mode leaves the sprite
		// unchanged.
		switch(DataManager.Instance.gameMode)
		{
		case GameMode.SingleGame:
			sprRenderer.sprite = _bgSprite[4];
			break;

		case GameMode.VsGame:
			sprRenderer.sprite = _bgSprite[3];
			break;

		case GameMode.InfiniteGame:
			sprRenderer.sprite = _bgSprite[0];	
			break;
		}
	}
	
}
