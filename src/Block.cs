/*
 * A single board tile. Each frame it eases its local position toward a target and shows a sprite
 * chosen by type. It also turns mouse input into a chain of selected blocks kept in
 * HexaManager.Instance.matchBlock. A click starts the chain, or fires a skill for skill-type
 * blocks. Entering a block that passes HexaManager's checks extends the chain. Releasing a chain
 * of three or more calls SkillManager.ThreeBlockDestroy, and during fever it first fills
 * feverBlock with the chain's neighbours. Disabling the block tells HexaManager to destroy its
 * grid slot.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
	public int type;

	public Vector2 currentIndex;

	public Sprite[] sprite;

	/// <summary>
	/// _speed is the fraction of the remaining offset covered each frame, and _stopInterval is the
	/// step size below which the block snaps to its target; Update sets both from the game state.
	/// </summary>
	float _speed;
	float _stopInterval;

	bool _blockMove;

	Transform _myTrans;
	SpriteRenderer _spriteRenderer;

	Vector2 _moveTo = new Vector2(0, 0);

	[System.NonSerialized]
	public Animator anim;

	/// <summary>
	/// Awake caches the components; OnEnable uses _myTrans and anim, and Unity runs Awake before
	/// the first OnEnable.
	/// </summary>
	void Awake()
	{
		_myTrans = gameObject.GetComponent<Transform>();
		_spriteRenderer = GetComponent<SpriteRenderer>();
		anim = GetComponent<Animator>();
	}

	float rot;

	void Update()
	{
		// Types above 5 spin at 50 degrees per second; every other type has its rotation reset to
		// zero each frame.
		if (type > 5)
		{
			rot += 50f * Time.deltaTime;
			_myTrans.transform.eulerAngles = new Vector3(0, 0, rot);
		}
		else
		{
			_myTrans.transform.eulerAngles = new Vector3(0, 0, 0);
		}

		if (!_blockMove)
			return;

		// READY and INIT use a 0.2 fraction and PLAY and ANIMATION use 0.5; any other state, such
		// as END, keeps the last values set.
		if (GameManager.Instance.gameState == GameManager.GameState.READY || GameManager.Instance.gameState == GameManager.GameState.INIT)
		{
			_speed = 0.2f;
			_stopInterval = 0.0001f;
		}
		else if (GameManager.Instance.gameState == GameManager.GameState.PLAY || GameManager.Instance.gameState == GameManager.GameState.ANIMATION)
		{
			_speed = 0.5f;
			_stopInterval = 0.0001f;
		}

		// Exponential easing with no Time.deltaTime, so it advances per frame; an offset of 1.0 at
		// speed 0.5 becomes 0.5, 0.25, 0.125 and so on.
		float easeX = (_myTrans.localPosition.x - _moveTo.x) * _speed;
		float easeY = (_myTrans.localPosition.y - _moveTo.y) * _speed;

		_myTrans.localPosition = new Vector3(_myTrans.localPosition.x - easeX, _myTrans.localPosition.y - easeY);

		// Once both steps drop under the threshold the block snaps exactly onto the target, and
		// IsBlockMove then reports false.
		if (Mathf.Abs(easeX) < _stopInterval && Mathf.Abs(easeY) < _stopInterval)
		{
			_myTrans.localPosition = new Vector3(_moveTo.x, _moveTo.y);
			_blockMove = false;
		}
	}

	/// <summary>
	/// A re-enabled block starts at the world origin in the idle animation, so it eases in from
	/// there once MoveTo is called.
	/// </summary>
	void OnEnable()
	{
		_myTrans.position = Vector2.zero;
		anim.SetInteger("state", (int)BlockAnimation.IDLE);
	}

	/// <summary>
	/// Disabling reports currentIndex to HexaManager, so SetBlockIndex must hold the block's
	/// current cell before it is disabled.
	/// </summary>
	void OnDisable()
	{
		DestroyBlock();
	}

	/// <summary>
	/// Only records the target; Update does the moving over the next frames.
	/// </summary>
	public void MoveTo(Vector2 vec)
	{
		_moveTo = vec;
		_blockMove = true;
	}

	public void MoveToX(float x)
	{
		MoveTo(new Vector2(x, _myTrans.localPosition.y));
	}

	public void MoveToY(float y)
	{
		MoveTo(new Vector2(_myTrans.localPosition.x, y));
	}

	public bool IsBlockMove()
	{
		return _blockMove;
	}

	public void SetBlockIndex(int x, int y)
	{
		currentIndex = new Vector2(x, y);
	}

	public Vector2 GetBlockIndex()
	{
		return currentIndex;
	}

	/// <summary>
	/// The sprite array is indexed by type, so the type must be a valid index into sprite.
	/// </summary>
	public void SetBlockType(int _type)
	{
		type = _type;
		_spriteRenderer.sprite = sprite[_type];
	}

	public int GetBlockType()
	{
		return type;
	}

	public Vector2 GetBlockPosition()
	{
		// Returns the world position, unlike the local coordinates that MoveTo works in.
		return _myTrans.position;
	}

	void DestroyBlock()
	{
		HexaManager.Instance.DestroyBlock((int)currentIndex.x, (int)currentIndex.y);
	}

	void OnMouseDown()
	{
		ClickThisBlock();
	}

	void OnMouseEnter()
	{
		DragThisBlock();
	}

	void OnMouseUp()
	{
		ReleaseThisBlock();
	}

	public void ClickThisBlock()
	{
		// A click is ignored while a chain is already being built.
		if (HexaManager.Instance.matchBlock.Count > 0)
			return;

		// In END, READY, INIT or ANIMATION a click only calls ReGameBlockReset.
		if (GameManager.Instance.gameState == GameManager.GameState.END || GameManager.Instance.gameState == GameManager.GameState.READY || GameManager.Instance.gameState == GameManager.GameState.INIT || GameManager.Instance.gameState == GameManager.GameState.ANIMATION)
		{
			HexaManager.Instance.ReGameBlockReset();
			return;
		}

		// Types 6 to 14 are skill blocks; types 6 to 12 call Skill1 to Skill7 and pass this block.
		if (type >= 6 && type <= 14)
		{
			HexaManager.Instance.ReGameBlockReset();

			if (GameManager.Instance.gameState == GameManager.GameState.ANIMATION) return;

			switch (type)
			{
				case 6:
					SkillManager.Instance.Skill1(this);
					break;
				case 7:
					SkillManager.Instance.Skill2(this);
					break;
				case 8:
					SkillManager.Instance.Skill3(this);
					break;
				case 9:
					SkillManager.Instance.Skill4(this);
					break;
				case 10:
					SkillManager.Instance.Skill5(this);
					break;
				case 11:
					SkillManager.Instance.Skill6(this);
					break;
				case 12:
					SkillManager.Instance.Skill7(this);
					break;
			}
			return;
		}

		if (GameManager.Instance.gameState == GameManager.GameState.PLAY)
		{
			GameManager.Instance.FirstTouchBlockSoundPlay();
		}

		if (HexaManager.Instance.matchBlock.Count != 0)
			HexaManager.Instance.matchBlock.Clear();

		// The clicked block becomes the first entry of the new chain, and animator state 1 marks
		// it pressed.
		HexaManager.Instance.matchBlock.Add(this);

		HexaManager.Instance.BlockPress(currentIndex);
		anim.SetInteger("state", 1);
	}

	public void DragThisBlock()
	{
		if (GameManager.Instance.gameState == GameManager.GameState.END)
			return;

		// The block joins the chain only if HexaManager's CheckBlockList and CheckNearBlock accept
		// its index and CheckBlockType accepts its type.
		if (HexaManager.Instance.CheckBlockList(GetBlockIndex()))
		{
			if (HexaManager.Instance.CheckNearBlock(GetBlockIndex()))
			{
				if (HexaManager.Instance.CheckBlockType(type))
				{
					HexaManager.Instance.matchBlock.Add(this);

					HexaManager.Instance.BlockPress(GetBlockIndex());
					anim.SetInteger("state", 1);
					GameManager.Instance.SecondTouchBlockSoundPlay();
				}
			}
		}
	}

	public void ReleaseThisBlock()
	{
		if (GameManager.Instance.gameState == GameManager.GameState.END)
			return;

		// A chain is cleared only when it has three or more blocks, BlockMoveEnd returns true and
		// the state isn't ANIMATION; otherwise every chained block is released and feverBlock is
		// emptied. In both cases matchBlock ends empty.
		if (HexaManager.Instance.matchBlock.Count >= 3 && HexaManager.Instance.BlockMoveEnd() && GameManager.Instance.gameState != GameManager.GameState.ANIMATION)
		{
			// During fever, feverBlock is rebuilt from the neighbours of every chained block
			// before ThreeBlockDestroy runs.
			if (GameManager.Instance.isFever == true)
			{
				if (HexaManager.Instance.feverBlock.Count > 0)
				{
					HexaManager.Instance.feverBlock.Clear();
				}

				for (int i = 0; i < HexaManager.Instance.matchBlock.Count; i++)
				{
					AddFeverBlock(HexaManager.Instance.matchBlock[i].GetBlockIndex());
				}
			}

			SkillManager.Instance.ThreeBlockDestroy();
		}
		else
		{
			for (int i = 0; i < HexaManager.Instance.matchBlock.Count; i++)
			{
				HexaManager.Instance.BlockRelease(HexaManager.Instance.matchBlock[i].GetBlockIndex());
			}

			if (HexaManager.Instance.feverBlock.Count > 0)
			{
				HexaManager.Instance.feverBlock.Clear();
			}
		}
		if (HexaManager.Instance.matchBlock.Count != 0)
		{
			HexaManager.Instance.matchBlock.Clear();
		}
	}

	/// <summary>
	/// Adds the six hex neighbours in a column-offset grid, and the row offsets depend on column
	/// parity. Even (2,3) gives (2,2), (3,3), (3,4), (2,4), (1,4) and (1,3); odd (3,3) gives (3,2),
	/// (4,2), (4,3), (3,4), (2,3) and (2,2).
	/// </summary>
	void AddFeverBlock(Vector2 idx)
	{
		if (idx.x % 2 == 0)
		{
			AddBlock(idx.x + 0, idx.y - 1);

			AddBlock(idx.x + 1, idx.y + 0);
			AddBlock(idx.x + 1, idx.y + 1);

			AddBlock(idx.x + 0, idx.y + 1);
			AddBlock(idx.x - 1, idx.y + 1);

			AddBlock(idx.x - 1, idx.y + 0);
		}
		else
		{
			AddBlock(idx.x + 0, idx.y - 1);
			AddBlock(idx.x + 1, idx.y - 1);

			AddBlock(idx.x + 1, idx.y + 0);

			AddBlock(idx.x + 0, idx.y + 1);

			AddBlock(idx.x - 1, idx.y + 0);
			AddBlock(idx.x - 1, idx.y - 1);
		}
	}

	/// <summary>
	/// Coordinates are truncated to int, and a block already in feverBlock is skipped, so
	/// overlapping neighbourhoods add each block once.
	/// </summary>
	void AddBlock(float x, float y)
	{
		if (IdxCheck((int)x, (int)y))
		{
			if (!HexaManager.Instance.feverBlock.Contains(HexaManager.Instance.blocks[(int)x, (int)y]))
			{
				HexaManager.Instance.feverBlock.Add(HexaManager.Instance.blocks[(int)x, (int)y]);
			}
		}
	}

	/// <summary>
	/// True only for an in-bounds cell whose type is below blockAll and whose block isn't in the
	/// chain; the bounds are tested first so blocks[x, y] is never read out of range.
	/// </summary>
	bool IdxCheck(int x, int y)
	{
		if (x >= 0 && x < HexaManager.Instance.TILE_NUM.x)
		{
			if (y >= 0 && y < HexaManager.Instance.TILE_NUM.y)
			{
				if (HexaManager.Instance.blocks[x, y].GetBlockType() >= HexaManager.Instance.blockAll)
					return false;

				if (HexaManager.Instance.matchBlock.Contains(HexaManager.Instance.blocks[x, y]))
					return false;

				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}
}
