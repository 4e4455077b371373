/*
 * Turns matched blocks and special skill blocks on the hex board into attacks on the enemy, and
 * runs the player's three button skills. Most entry points mark _blockDestroyEnd, gather blocks
 * into HexaManager's shared matchBlock, feverBlock or skillBlock lists, release them from the
 * board, send star particles toward GameManager's enemy and schedule PlayerAttack calls, effects
 * and sounds on delays. Most destruction paths finish through BlockAnimationEnd, which after its
 * delay restores the normal background, clears _blockDestroyEnd and advances the tutorial. The
 * colour skill runs over several frames: StartColorSkill places the ShowPaint object and sets
 * movecsk, then Update calls ShowPaintSkill each frame until the object falls past its thresholds.
 * Button skills use isSkillEnd as a two-second lock that ShowSkill releases.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// Singleton MonoBehaviour that does all its work through HexaManager.Instance,
/// GameManager.Instance, EffectManager.Instance and ObjectManager.Instance, so those must exist
/// before any skill or match is handled.
/// </summary>
public class SkillManager : MonoBehaviour {

	/// <summary>
	/// Set only by the first SkillManager to run Awake; later instances leave it unchanged.
	/// </summary>
	static SkillManager _instance;

	/// <summary>
	/// Indexed by GameManager.GetFeverCount() in ThreeBlockDestroy, so it needs a clip for every
	/// fever count that call can return.
	/// </summary>
	public AudioClip[] sfx_flyStar;						// 블럭깨질 때 별 사운드
	/// <summary>
	/// Indices 0 to 4 are used: 2 for the staggered hits of Skill1 and Skill2, 1 for Skill3 and
	/// Skill4, and 3, 4 and 0 for Skill5, Skill6 and Skill7.
	/// </summary>
	public AudioClip[] sfx_destroyBlock;				// 스킬공격 사운드
	/// <summary>
	/// Indices 0, 1 and 2 are played by BtnSkill1, BtnSkill2 and BtnSkill3 respectively.
	/// </summary>
	public AudioClip[] sfx_skill;						// 보드 전체 스킬 사운드
	public AudioClip[] sfx_damage;

	/// <summary>
	/// Found by name in Start; StartColorSkill moves it to its start point and ShowPaintSkill moves
	/// it every frame.
	/// </summary>
	private GameObject csk;								// 컬러스킬
	/// <summary>
	/// True from StartColorSkill until the paint passes y = -6; Update calls ShowPaintSkill only
	/// while it is set.
	/// </summary>
	private bool movecsk;								// 컬러스킬 움직임 유무
	
	/// <summary>
	/// Centre column of the colour skill, clamped to 1..6 so that blockPos - 1 and blockPos + 1 are
	/// also board columns.
	/// </summary>
	private int blockPos;								// 블럭 결과 위치(스킬)
	/// <summary>
	/// 0..4 from Random.Range(0, 5), or 2 in the tutorial; written into every block the paint
	/// recolours.
	/// </summary>
	private int blocktype;								// 블럭 타입(스킬)
	/// <summary>
	/// Added to the x of the paint's direction; at its default of 0 the paint falls straight down.
	/// </summary>
	private float posX;
	/// <summary>
	/// Makes the recolour happen once per drop, on the first frame below y = 0; StartColorSkill
	/// resets it.
	/// </summary>
	private bool isChangeBlock;							// 블럭 타입 바뀜

	/// <summary>
	/// True while a destruction or skill animation is running: set at the start of each destruction
	/// path and cleared by BlockAnimationEnd. BtnSkill1 and BtnSkill3 refuse to start while it is
	/// set.
	/// </summary>
	private bool _blockDestroyEnd;

	/// <summary>
	/// Makes BlockAnimationEnd start only once per drop, on the first frame below y = -0.2;
	/// StartColorSkill resets it.
	/// </summary>
	private bool isChangeComplete;						// 스킬 컬러 체인지 완료
	/// <summary>
	/// True for two seconds after any button skill starts; ShowSkill clears it, and all three
	/// button methods return early while it is set.
	/// </summary>
	private bool isSkillEnd;							// 스킬버튼 사용가능

	// C_code
	private float _criticalProbability = 50f;

	// C_Property
	public static SkillManager Instance
	{
		get
		{
			return _instance;
		}
	}

	// C_Method
	void Awake()
	{
		// Only the first instance to wake registers. A second SkillManager leaves Instance
		// pointing at the first, and Instance is null until some Awake has run.
		if (_instance == null)
		{
			_instance = this;
		}
	}
	/// <summary>
	/// 블럭 터지고 끝난지 체크 ->> 사용할곳 : 검기 이펙트 끝난지 체크할때
	/// </summary>
	public bool BlockDestroyEnd()
	{
		// True from the start of a match or skill destruction until BlockAnimationEnd's delay has
		// passed, so callers can poll it to wait for the animation.
		return _blockDestroyEnd;
	}

	/// <summary>
	/// 크리티컬 확률
	/// </summary>
	public float CriticalProbability
	{
		get { return _criticalProbability; }
		set { _criticalProbability = value; }
	}

	
	// M_Method
	void Start()
	{
		// The scene must contain an active object named ShowPaint, because the colour-skill
		// methods use csk without a null check.
		csk = GameObject.Find("ShowPaint");
	}
	
	// M_Method.2
	void Update()
	{
		// No input is handled and the paint does not move while the game is READY, INIT or END, so
		// a drop in progress pauses in those states.
		if(GameManager.Instance.gameState == GameManager.GameState.READY ||
		   GameManager.Instance.gameState == GameManager.GameState.INIT ||
		   GameManager.Instance.gameState == GameManager.GameState.END)
		{
			return;
		}

		// Pressing B starts the colour skill directly, without the PLAY-state and cooldown checks
		// that BtnSkill1 applies. Random.Range(0, 8) gives 0..7, which StartColorSkill clamps.
		if(Input.GetKeyDown(KeyCode.B))
		{
			_blockDestroyEnd = true;
			
			GameManager.Instance.gameState = GameManager.GameState.ANIMATION;
			StartColorSkill(UnityEngine.Random.Range(0, 8));
		}
		
		// Moves the colour skill's paint one step per frame.
		if(movecsk == true)
		{
			ShowPaintSkill();
		}
	}
	
	// M_Method
	private void ShowPaintSkill()
	{
		// Moves at 10 units per second along (posX, -1). From the start height of 4, with posX at
		// 0, the paint reaches y = 0 after about 0.4 s.
		csk.transform.Translate(new Vector3(posX, -1, 0) * Time.deltaTime * 10);
		
		// Recolours the three columns centred on blockPos once, on the first frame the paint goes
		// below y = 0.
		if (csk.transform.position.y < 0 && isChangeBlock == false)
		{
			isChangeBlock = true;
			// Rows 0..5 are fixed here and are not taken from TILE_NUM.y.
			for( int j = 0; j < 6; j++)
			{
				// If any of the three cells in a row is null, the whole row is skipped, including
				// its non-null cells.
				if(HexaManager.Instance.blocks[blockPos - 1, j] == null ||
				   HexaManager.Instance.blocks[blockPos, j] == null ||
				   HexaManager.Instance.blocks[blockPos + 1, j] == null)
				{
					continue;
				}

				// Only types below 6 take the new colour; blocks of higher types keep their type.
				if(HexaManager.Instance.blocks[blockPos - 1, j].GetBlockType() < 6)
				{
					HexaManager.Instance.blocks[blockPos - 1, j].SetBlockType(blocktype);
				}

				if(HexaManager.Instance.blocks[blockPos, j].GetBlockType() < 6)
				{
					HexaManager.Instance.blocks[blockPos, j].SetBlockType(blocktype);
				}

				if(HexaManager.Instance.blocks[blockPos + 1, j].GetBlockType() < 6)
				{
					HexaManager.Instance.blocks[blockPos + 1, j].SetBlockType(blocktype);
				}
			}
		}
		
		// BlockAnimationEnd with no delay clears _blockDestroyEnd and advances the tutorial
		// shortly after the recolour.
		if (csk.transform.position.y < -0.2 && isChangeComplete == false)
		{
			isChangeComplete = true;
			StartCoroutine(BlockAnimationEnd(0));
		}
		
		// Below y = -6 the drop ends; the paint stays there until the next StartColorSkill moves
		// it back up to y = 4.
		if (csk.transform.position.y < -6)
		{
			movecsk = false;
		}
	}
	
	// M_Method
	private void StartColorSkill(int x)
	{
		// Example: x = 0 becomes column 1 and x = 7 becomes 6, so an edge pick recolours columns
		// 0..2 or 5..7; values 1..6 pass through unchanged.
		blockPos = x;
		if(blockPos == 0)
		{
			blockPos = 1;
		}
		else if(blockPos == 7)
		{
			blockPos = 6;
		}

		// Tutorial step 9 forces type 2 so the result is always the same.
		if(GameManager.Instance.tutoCount == 9)	// 튜토리얼 선명으로
		{
			blocktype = 2;
		}
		else
		{
			blocktype = UnityEngine.Random.Range(0, 5);
		}
		
		// Each column 1..6 has a fixed start x for the paint, all at height 4, and the clamp above
		// makes sure one of these cases matches.
		switch(blockPos)
		{
		case 1:
			csk.transform.position = new Vector3(-1.4f, 4f, 0f);
			break;
		case 2:
			csk.transform.position = new Vector3(-0.85f, 4f, 0f);
			break;
		case 3:
			csk.transform.position = new Vector3(-0.3f, 4f, 0f);
			break;
		case 4:
			csk.transform.position = new Vector3(0.25f, 4f, 0f);
			break;
		case 5:
			csk.transform.position = new Vector3(0.82f, 4f, 0f);
			break;
		case 6:
			csk.transform.position = new Vector3(1.37f, 4f, 0f);
			break;
		}
		
		// SetColor gets the same blocktype that ShowPaintSkill later writes into the blocks.
		csk.GetComponent<ShowPaint>().SetColor(blocktype);
		
		// Resetting these three flags starts a new drop; movecsk is what makes Update begin moving
		// the paint.
		isChangeBlock = false;
		movecsk = true;
		isChangeComplete = false;
	}

	/// <summary>
	/// Handles an ordinary match of matchBlock plus any feverBlock entries. It removes them, raises
	/// the counters, sends star particles and timed PlayerAttack calls toward the enemy, may create
	/// a special block, and ends through BlockAnimationEnd.
	/// </summary>
	public void ThreeBlockDestroy()
	{
		// Tutorial step 2 accepts only a 5-block match. Any other count releases the matched
		// blocks back to the board without destroying or scoring them.
		if(GameManager.Instance.tutoCount == 2 &&			// 1차 튜토리얼
		   HexaManager.Instance.matchBlock.Count != 5)
		{
			for(int i = 0; i < HexaManager.Instance.matchBlock.Count; ++i)
			{
				Block block = HexaManager.Instance.matchBlock[i];
				HexaManager.Instance.BlockRelease(block.GetBlockIndex());
			}
			
			HexaManager.Instance.matchBlock.Clear();
			return;
		}

		// Tutorial step 6 accepts only an 8-block match and handles any other count the same way.
		if(GameManager.Instance.tutoCount == 6 &&
		   HexaManager.Instance.matchBlock.Count != 8)
		{
			for(int i = 0; i < HexaManager.Instance.matchBlock.Count; ++i)
			{
				Block block = HexaManager.Instance.matchBlock[i];
				HexaManager.Instance.BlockRelease(block.GetBlockIndex());
			}
			
			HexaManager.Instance.matchBlock.Clear();
			return;
		}

		// Tutorial step 7 never destroys a match; the selection is always released.
		if(GameManager.Instance.tutoCount == 7)
		{
			for(int i = 0; i < HexaManager.Instance.matchBlock.Count; ++i)
			{
				Block block = HexaManager.Instance.matchBlock[i];
				HexaManager.Instance.BlockRelease(block.GetBlockIndex());
			}

			HexaManager.Instance.matchBlock.Clear();
			return;
		}

		_blockDestroyEnd = true;

		// The match size chooses a special block. A count of 5 or 6 gives a type from
		// Random.Range(6, 9), that is 6..8. A count of 8 or more gives 9..12. A count of 7, or 4
		// or fewer, gives none. This runs before the matched blocks are released.
		if( HexaManager.Instance.matchBlock.Count == 5	||
		   HexaManager.Instance.matchBlock.Count == 6)
		{
			HexaManager.Instance.SetSpacialBlockType(UnityEngine.Random.Range(6, 9));
		}
		else if(HexaManager.Instance.matchBlock.Count >= 8)
		{
			HexaManager.Instance.SetSpacialBlockType(UnityEngine.Random.Range(9, 13));
		}
		
		// 몬스터 회피 계산
		bool isDodge = GameManager.Instance.EnemyDodgeCalculate();
		// Set at the fifth matched block, it stays true for every later block and also for the
		// fever hits below.
		bool isCritical = false;
		
		// Ends up as the last matched block's type plus 1 and chooses the attack effect. It stays
		// 0 if matchBlock is empty, and CreateEnemyAttackEffect shows nothing for values outside
		// its cases.
		int bcolor = 0;											// 던지는 템 색상
		
		for(int i = 0; i < HexaManager.Instance.matchBlock.Count; ++i)
		{
			Block block = HexaManager.Instance.matchBlock[i];
			HexaManager.Instance.BlockRelease(block.GetBlockIndex());
			
			HexaManager.Instance.CurrentDestroyBolckCnt++;
			HexaManager.Instance.scoreDestroyCnt++;					// combo score
			
			bcolor = block.GetBlockType() + 1;
			
			// particle Go!
			Vector3 startPos = (Vector3)block.GetBlockPosition();
			Vector3 targetPos = GameManager.Instance.GetEnemy().transform.position;
			
			EffectManager.Instance.GetEffectForType("destroy_block",	
			                                    (Vector2)startPos , 
			                                    true);
			
			// Index 4 is the fifth block.
			if(i == 4)
			{
				isCritical = true;
			}
			
			// The first two blocks only burst. From the third on, each block sends a star and one
			// attack, staggered by index. Example i = 3: the star starts after 0.15 s, flies for
			// 0.85 s and stops at 0.95 s, and PlayerAttack fires at 1.0 s.
			if(i >= 2)
			{
				GameObject goEffect = EffectManager.Instance.GetEffectForType("starPaticle", 
				                                                              (Vector2)startPos, true);
				goEffect.GetComponent<MoveEffect>().stopTime = 0.8f + (0.05f * i);
				StartCoroutine(goEffect.GetComponent<MoveEffect>().TimerStop());
				goEffect.GetComponent<MoveEffect>().StartTween(0.7f + (0.05f * i), targetPos, 
				                                               EaseType.Linear, (0.05f * i), null);

				// isDodge was rolled once for the whole match, so either all of these attacks
				// happen or none do.
				if(isDodge == false)
				{
					GameManager.Instance.PlayerAttack(0.7f + (i * 0.1f), isCritical);
				}
			}
			// Blocks from the fifth on each ask for the critical display at 0.7 s.
			if(i >= 4)
			{
				if(isDodge == false)
				{
					GameManager.Instance.ShowCritcal(0.7f, false);
				}
			}

			// The block object goes back to the pool at once, because its burst and star were
			// already placed at its position.
			ObjectManager.Instance.PoolObject(block.gameObject);
		}

		// One star sound plays per match, chosen by the current fever count and delayed by 0.05 s.
		StartCoroutine(GameManager.Instance.CreateSound(sfx_flyStar
		                                                [GameManager.Instance.GetFeverCount()],
		                                                Vector3.zero, 0.05f));

		int skipCnt = 0;

		// Recorded before the fever list is emptied, so the ending below still knows that fever
		// blocks were cleared.
		bool isFeverEnd = false;
		if(HexaManager.Instance.feverBlock.Count > 0)
		{
			isFeverEnd = true;
		}

		for(int i = 0; i < HexaManager.Instance.feverBlock.Count; ++i)
		{
			Block block = HexaManager.Instance.feverBlock[i];
			HexaManager.Instance.BlockRelease(block.GetBlockIndex());
			
			// particle Go! fever
			Vector3 startPos = (Vector3)block.GetBlockPosition();
			Vector3 targetPos = GameManager.Instance.GetEnemy().transform.position;

			// Only every second fever block sends a star and an attack. skipCnt counts those
			// blocks, so stars are spaced 0.02 s apart and attacks 0.1 s apart. Example: fever
			// blocks 0, 2 and 4 get skipCnt 0, 1 and 2, and attacks at 0.7, 0.8 and 0.9 s.
			if(i % 2 == 0)
			{
				GameObject goEffect = EffectManager.Instance.GetEffectForType("starPaticle", 
				                                                              (Vector2)startPos, true);
				goEffect.GetComponent<MoveEffect>().stopTime = 0.8f + (0.02f * skipCnt);
				StartCoroutine(goEffect.GetComponent<MoveEffect>().TimerStop());
				goEffect.GetComponent<MoveEffect>().StartTween(0.7f + (0.02f * skipCnt), targetPos, 
				                                               EaseType.Linear, (0.02f * skipCnt), null);

				if(isDodge == false)
				{
					// isCritical carries over from the match loop, so fever hits are critical when
					// the match had five or more blocks.
					GameManager.Instance.PlayerAttack(0.7f + (skipCnt * 0.1f), isCritical);
				}

				skipCnt++;
			}
			ObjectManager.Instance.PoolObject(block.gameObject);
			EffectManager.Instance.GetEffectForType("destroy_block",	
			                                        (Vector2)startPos, 
			                                        true);
			
			// Fever blocks add to CurrentDestroyBolckCnt but not to scoreDestroyCnt.
			HexaManager.Instance.CurrentDestroyBolckCnt++;
		}
		if(HexaManager.Instance.feverBlock.Count > 0)
		{
			HexaManager.Instance.feverBlock.Clear();
		}
		
		if(isDodge == false)
		{
			CreateEnemyAttackEffect(GameManager.Instance.GetEnemy(), bcolor, 1f);
		}
		else
		{
			CreateEnemyDodgeEffect(GameManager.Instance.GetEnemy(), 1f);
		}
		
		// The combo and fever counters advance once per match, however many blocks it held.
		HexaManager.Instance.comboCnt++;
		GameManager.Instance.SetFeverCount(true);
		HexaManager.Instance.ComboCount();

		// When fever blocks were cleared, the state is forced to ANIMATION and the ending waits
		// 0.3 s instead of 0.02 s.
		if(isFeverEnd == true)
		{
			GameManager.Instance.gameState = GameManager.GameState.ANIMATION;
			StartCoroutine(BlockAnimationEnd(0.3f));
		}
		else
		{
			StartCoroutine(BlockAnimationEnd(0.02f));
		}
	}
	
	/// <summary>
	/// Destroys the tapped block and its six hex neighbours, with staggered stars, bursts and
	/// sounds and one attack per neighbour.
	/// </summary>
	public void Skill1(Block _block)
	{
		if(_block == null)
		{
			return;
		}

		_blockDestroyEnd = true;

		GameManager.Instance.gameState = GameManager.GameState.ANIMATION;

		int cnt = 0;

		Vector2 blockIndex = _block.GetBlockIndex();
		Vector2 blockPos = _block.GetBlockPosition();
		
		// Columns are offset by parity. In even columns the side neighbours are at rows y and y+1;
		// in odd columns they are at y-1 and y. AddBlock drops cells that are off the board,
		// empty, or hold a type at or above blockAll.
		if(_block.GetBlockIndex().x % 2 == 0)
		{
			AddBlock(blockIndex.x, blockIndex.y - 1);
			AddBlock(blockIndex.x + 1, blockIndex.y);
			AddBlock(blockIndex.x + 1, blockIndex.y + 1);
			AddBlock(blockIndex.x, blockIndex.y + 1);
			AddBlock(blockIndex.x - 1, blockIndex.y + 1);
			AddBlock(blockIndex.x - 1, blockIndex.y);
		}
		else
		{
			AddBlock(blockIndex.x, blockIndex.y - 1);
			AddBlock(blockIndex.x + 1, blockIndex.y - 1);
			AddBlock(blockIndex.x + 1, blockIndex.y);
			AddBlock(blockIndex.x, blockIndex.y + 1);
			AddBlock(blockIndex.x - 1, blockIndex.y);
			AddBlock(blockIndex.x - 1, blockIndex.y - 1);
		}
		
		// The tapped block is pooled at once; the neighbours stay on screen until CreateEffect
		// pools them after their delays.
		EffectManager.Instance.GetEffectForType("destroy_skill_1", (Vector3)blockPos, Quaternion.identity, true);
		ObjectManager.Instance.PoolObject(_block.gameObject);
		HexaManager.Instance.scoreDestroyCnt++;
			
		bool isDodge = GameManager.Instance.EnemyDodgeCalculate();
		
		// Walks all of skillBlock, which should hold only what this call added. BlockClear is the
		// only method in this class that empties it.
		foreach (Block skill in HexaManager.Instance.skillBlock) 
		{
			skill.anim.SetInteger("state", (int)BlockAnimation.IDLE);
			HexaManager.Instance.BlockRelease(skill.GetBlockIndex());
			HexaManager.Instance.scoreDestroyCnt++;
			
			// particle Go!
			Vector3 startPos = (Vector3)skill.GetBlockPosition();
			Vector3 targetPos = GameManager.Instance.GetEnemy().transform.position;
			
			GameObject goEffect = EffectManager.Instance.GetEffectForType("starPaticle", 
			                                                              (Vector2)startPos, true);
			// Each neighbour is staggered by cnt: 0.05 * cnt for the star, and 0.1 * cnt for the
			// burst, the sound and the pooling.
			goEffect.GetComponent<MoveEffect>().stopTime = 0.8f + (0.05f * cnt);
			StartCoroutine(goEffect.GetComponent<MoveEffect>().TimerStop());
			goEffect.GetComponent<MoveEffect>().StartTween(0.7f + (0.05f * cnt), targetPos, 
			                                               EaseType.Linear, (0.05f * cnt), null);
			
			StartCoroutine(CreateEffect("destroy_skill_1", 
			                            (Vector3)skill.GetBlockPosition(), 0.1f * cnt, skill.gameObject));
			
			StartCoroutine(GameManager.Instance.CreateSound(sfx_destroyBlock[2], 
			                                                Vector3.zero, (0.1f * cnt)));
			
			cnt++;
		}

		// Timing depends on how many blocks were hit. Example cnt = 6: the attack effect comes at
		// 0.8 s, six PlayerAttack calls at 0.8..1.3 s, the critical at 0.9 s, a 1.2 s board shake,
		// and BlockAnimationEnd after 0.52 s.
		if(isDodge == false)
		{
			CreateEnemyAttackEffect(GameManager.Instance.GetEnemy(), 7, (cnt * 0.1f) + 0.2f);
		}
		else
		{
			CreateEnemyDodgeEffect(GameManager.Instance.GetEnemy(), (cnt * 0.1f) + 0.2f);
		}
		
		for(int i = 0; i < cnt; ++i)
		{
			if (isDodge == false)
			{
				GameManager.Instance.PlayerAttack(((cnt * 0.1f) + (i * 0.1f)) + 0.2f, true);
			}
		}
		
		if (isDodge == false)
		{
			GameManager.Instance.ShowCritcal((cnt * 0.1f) + 0.1f + 0.2f, false);
		}
	
		HexaManager.Instance.blockBoard.GetComponent<ObjectShake>().
			Shake((cnt * 0.2f), 0.0f, 0.03f);
			
		HexaManager.Instance.comboCnt++;
		HexaManager.Instance.ComboCount();

		StartCoroutine(BlockAnimationEnd(((cnt -1) * 0.1f) + 0.02f));
	}
	
	/// <summary>
	/// Destroys every other block in the tapped block's column whose type is below blockAll, with
	/// the same staggered effects and cnt-based timing as Skill1.
	/// </summary>
	public void Skill2(Block _block)
	{
		if(_block == null)
		{
			return;
		}

		_blockDestroyEnd = true;

		GameManager.Instance.gameState = GameManager.GameState.ANIMATION;

		int cnt = 0;
		
		Vector2 blockIndex = _block.GetBlockIndex();
		Vector2 blockPos = _block.GetBlockPosition();
		
		bool isDodge = GameManager.Instance.EnemyDodgeCalculate();
		
		// Covers every row up to TILE_NUM.y; the tapped block is left out by comparing indices.
		for(int i = 0 ; i < HexaManager.Instance.TILE_NUM.y; ++i)
		{
			if(HexaManager.Instance.blocks[(int)blockIndex.x, i].GetBlockIndex() != blockIndex &&
			   HexaManager.Instance.blocks[(int)blockIndex.x, i].GetBlockType() < HexaManager.Instance.blockAll)
			{
				HexaManager.Instance.skillBlock.Add(HexaManager.Instance.blocks[(int)blockIndex.x, i]);
			}
		}
		
		EffectManager.Instance.GetEffectForType("destroy_skill_1", blockPos , true);
		ObjectManager.Instance.PoolObject(_block.gameObject);
		HexaManager.Instance.scoreDestroyCnt++;
		
		foreach (Block skill in HexaManager.Instance.skillBlock) 
		{
			skill.anim.SetInteger("state", (int)BlockAnimation.IDLE);
			HexaManager.Instance.BlockRelease(skill.GetBlockIndex());
			HexaManager.Instance.scoreDestroyCnt++;
			
			// particle Go!
			Vector3 startPos = (Vector3)skill.GetBlockPosition();
			Vector3 targetPos = GameManager.Instance.GetEnemy().transform.position;
			
			GameObject goEffect = EffectManager.Instance.GetEffectForType("starPaticle", 
			                                                              (Vector2)startPos, true);
			goEffect.GetComponent<MoveEffect>().stopTime = 0.8f + (0.05f * cnt);
			StartCoroutine(goEffect.GetComponent<MoveEffect>().TimerStop());
			goEffect.GetComponent<MoveEffect>().StartTween(0.7f + (0.05f * cnt), targetPos, 
			                                               EaseType.Linear, (0.05f * cnt), null);
			
			StartCoroutine(CreateEffect("destroy_skill_1", 
			                            (Vector3)skill.GetBlockPosition(), 0.1f * cnt, skill.gameObject));
			StartCoroutine(GameManager.Instance.CreateSound(sfx_destroyBlock[2],
			                                                Vector3.zero, (0.1f * cnt)));
			
			cnt++;
		}
		
		if(isDodge == false)
		{
			CreateEnemyAttackEffect(GameManager.Instance.GetEnemy(), 7, (cnt * 0.1f) + 0.2f);
		}
		else
		{
			CreateEnemyDodgeEffect(GameManager.Instance.GetEnemy(), (cnt * 0.1f) + 0.2f);
		}
		
		for(int i = 0; i < cnt; ++i)
		{
			if (isDodge == false)
			{
				GameManager.Instance.PlayerAttack(((cnt * 0.1f) + (i * 0.1f)) + 0.2f, true);
			}
		}
		
		if (isDodge == false)
		{
			GameManager.Instance.ShowCritcal((cnt * 0.1f) + 0.1f + 0.2f, false);
		}
		
		HexaManager.Instance.blockBoard.GetComponent<ObjectShake>().
			Shake((cnt * 0.2f), 0.0f, 0.03f);

		HexaManager.Instance.comboCnt++;
		HexaManager.Instance.ComboCount();
		
		StartCoroutine(BlockAnimationEnd(((cnt -1) * 0.1f) + 0.02f));
	}
	
	/// <summary>
	/// Picks up to six random blocks besides the tapped one, links each one to it with an electric
	/// arc, and destroys them all on a fixed schedule.
	/// </summary>
	public void Skill3(Block _block)
	{
		if(_block == null)
		{
			return;
		}

		_blockDestroyEnd = true;

		GameManager.Instance.gameState = GameManager.GameState.ANIMATION;

		Vector2 blockIndex = _block.GetBlockIndex();
		Vector2 blockPos = _block.GetBlockPosition();
		
		bool isDodge = GameManager.Instance.EnemyDodgeCalculate();

		List<GameObject> elecEff = new List<GameObject>();
		int skillCnt = 0;
		
		// Makes at most 20 random draws. A draw that hits the tapped block, a type of 5 or more,
		// or a block already picked is wasted, so fewer than six targets can result.
		for(int i= 0; i< 20; ++i)
		{
			int x = UnityEngine.Random.Range(0, (int)HexaManager.Instance.TILE_NUM.x);
			int y = UnityEngine.Random.Range(0, (int)HexaManager.Instance.TILE_NUM.y);
			
			if(HexaManager.Instance.blocks[x, y].GetBlockIndex() == blockIndex ||
			   HexaManager.Instance.blocks[x, y].GetBlockType() >= 5)
			{
				continue;
			}

			// Both branches add the block the same way; the count check only skips Contains on an
			// empty list.
			if(HexaManager.Instance.skillBlock.Count > 0)
			{
				if (HexaManager.Instance.skillBlock.Contains(HexaManager.Instance.blocks[x, y]))
				{
					continue;
				}
				else
				{
					HexaManager.Instance.skillBlock.Add(HexaManager.Instance.blocks[x, y]);
					GameObject skillElec 
						= EffectManager.Instance.GetEffectForType("Electric", Vector2.zero, true);
					// The arc runs from the tapped block to the target, and the draw number i is
					// passed along.
					skillElec.GetComponent<Electric>().SetElectricPosition((Vector3)blockPos, 
					                                                       (Vector3)HexaManager.Instance.blocks[x, y].GetBlockPosition(), i);
					elecEff.Add(skillElec);
					skillCnt++;
				}
			}
			else
			{
				HexaManager.Instance.skillBlock.Add(HexaManager.Instance.blocks[x, y]);
				GameObject skillElec 
					= EffectManager.Instance.GetEffectForType("Electric", Vector2.zero, true);
				skillElec.GetComponent<Electric>().SetElectricPosition((Vector3)blockPos, 
				                                                       (Vector3)HexaManager.Instance.blocks[x, y].GetBlockPosition(), i);
				elecEff.Add(skillElec);
				skillCnt++;
			}
			
			// Stops as soon as six targets are collected.
			if(skillCnt >= 6)
			{
				break;
			}

		}
		
		EffectManager.Instance.GetEffectForType("destroy_block", 
		                                        blockPos , true);
		ObjectManager.Instance.PoolObject(_block.gameObject);
		HexaManager.Instance.scoreDestroyCnt++;
		
		foreach (Block skill in HexaManager.Instance.skillBlock) 
		{
			skill.anim.SetInteger("state", (int)BlockAnimation.IDLE);
			HexaManager.Instance.BlockRelease(skill.GetBlockIndex());
			HexaManager.Instance.scoreDestroyCnt++;
			
			// particle Go!
			Vector3 startPos = (Vector3)skill.GetBlockPosition();
			Vector3 targetPos = GameManager.Instance.GetEnemy().transform.position;
			
			GameObject goEffect = EffectManager.Instance.GetEffectForType("starPaticle", 
			                                                              (Vector2)startPos, true);
			// All stars here share one timing: 0.05 s delay, 0.75 s flight and a stop at 0.85 s.
			// Bursts and pooling follow together at 0.5 s.
			goEffect.GetComponent<MoveEffect>().stopTime = 0.85f;
			StartCoroutine(goEffect.GetComponent<MoveEffect>().TimerStop());
			goEffect.GetComponent<MoveEffect>().StartTween(0.75f, targetPos, EaseType.Linear, 0.05f, null);
			
			
			StartCoroutine(CreateEffect("destroy_block", 
			                            (Vector3)skill.GetBlockPosition(), 0.5f, skill.gameObject));
		}
		
		for(int j = 0; j < elecEff.Count; ++j)
		{
			// Each arc goes back to the effect pool after 0.7 s.
			StartCoroutine(RemoveElectric(elecEff[j], 0.7f));
		}
		
		// The hit schedule is fixed no matter how many targets there are: the effect at 1.2 s, ten
		// PlayerAttack calls at 1.4..2.3 s, the critical at 1.5 s, a 0.4 s shake and the ending
		// after 0.8 s. A dodge shows at 0.3 s.
		if(isDodge == false)
		{
			CreateEnemyAttackEffect(GameManager.Instance.GetEnemy(), 7, 1.2f);
		}
		else
		{
			CreateEnemyDodgeEffect(GameManager.Instance.GetEnemy(), (0.3f));
		}
		
		for(int i = 0; i < 10; ++i)
		{
			if (isDodge == false)
			{
				GameManager.Instance.PlayerAttack(1.2f + (i * 0.1f) + 0.2f, true);
			}
		}
		
		if (isDodge == false)
		{
			GameManager.Instance.ShowCritcal(1.2f + 0.3f, false);
		}
		
		StartCoroutine(GameManager.Instance.CreateSound(sfx_destroyBlock[1],
		                                                Vector3.zero, 0.0f));
		
		HexaManager.Instance.blockBoard.GetComponent<ObjectShake>().
			Shake(0.4f, 0.0f, 0.03f);

		HexaManager.Instance.comboCnt++;
		HexaManager.Instance.ComboCount();
		
		StartCoroutine(BlockAnimationEnd(0.8f));
	}

	/// <summary>
	/// Works like Skill3 but makes up to 40 draws and takes up to nine targets.
	/// </summary>
	public void Skill4(Block _block)
	{
		if(_block == null)
		{
			return;
		}

		_blockDestroyEnd = true;
		
		GameManager.Instance.gameState = GameManager.GameState.ANIMATION;
		
		Vector2 blockIndex = _block.GetBlockIndex();
		Vector2 blockPos = _block.GetBlockPosition();
		
		bool isDodge = GameManager.Instance.EnemyDodgeCalculate();
		
		List<GameObject> elecEff = new List<GameObject>();
		int skillCnt = 0;
		
		for(int i= 0; i< 40; ++i)
		{
			int x = UnityEngine.Random.Range(0, (int)HexaManager.Instance.TILE_NUM.x);
			int y = UnityEngine.Random.Range(0, (int)HexaManager.Instance.TILE_NUM.y);
			
			if(HexaManager.Instance.blocks[x, y].GetBlockIndex() == blockIndex ||
			   HexaManager.Instance.blocks[x, y].GetBlockType() >= 5)
			{
				continue;
			}
			
			if(HexaManager.Instance.skillBlock.Count > 0)
			{
				if (HexaManager.Instance.skillBlock.Contains(HexaManager.Instance.blocks[x, y]))
				{
					continue;
				}
				else
				{
					HexaManager.Instance.skillBlock.Add(HexaManager.Instance.blocks[x, y]);
					GameObject skillElec 
						= EffectManager.Instance.GetEffectForType("Electric", Vector2.zero, true);
					skillElec.GetComponent<Electric>().SetElectricPosition((Vector3)blockPos, 
					                                                       (Vector3)HexaManager.Instance.blocks[x, y].GetBlockPosition(), i);
					elecEff.Add(skillElec);
					skillCnt++;
				}
			}
			else
			{
				HexaManager.Instance.skillBlock.Add(HexaManager.Instance.blocks[x, y]);
				GameObject skillElec 
					= EffectManager.Instance.GetEffectForType("Electric", Vector2.zero, true);
				skillElec.GetComponent<Electric>().SetElectricPosition((Vector3)blockPos, 
				                                                       (Vector3)HexaManager.Instance.blocks[x, y].GetBlockPosition(), i);
				elecEff.Add(skillElec);
				skillCnt++;
			}
			
			// Stops as soon as nine targets are collected.
			if(skillCnt >= 9)
			{
				break;
			}
		}
		
		EffectManager.Instance.GetEffectForType("destroy_block", 
		                                        blockPos , true);
		ObjectManager.Instance.PoolObject(_block.gameObject);
		HexaManager.Instance.scoreDestroyCnt++;
		
		foreach (Block skill in HexaManager.Instance.skillBlock) 
		{
			skill.anim.SetInteger("state", (int)BlockAnimation.IDLE);
			HexaManager.Instance.BlockRelease(skill.GetBlockIndex());
			HexaManager.Instance.scoreDestroyCnt++;
			
			// particle Go!
			Vector3 startPos = (Vector3)skill.GetBlockPosition();
			Vector3 targetPos = GameManager.Instance.GetEnemy().transform.position;
			
			GameObject goEffect = EffectManager.Instance.GetEffectForType("starPaticle", 
			                                                              (Vector2)startPos, true);	
			goEffect.GetComponent<MoveEffect>().stopTime = 0.85f;
			StartCoroutine(goEffect.GetComponent<MoveEffect>().TimerStop());
			goEffect.GetComponent<MoveEffect>().StartTween(0.75f, targetPos, EaseType.Linear, 0.05f, null);

			StartCoroutine(CreateEffect("destroy_block",
			                            (Vector3)skill.GetBlockPosition(), 0.5f, skill.gameObject));
		}
		
		for(int j = 0; j < elecEff.Count; ++j)
		{
			StartCoroutine(RemoveElectric(elecEff[j], 0.7f));
		}
		
		if(isDodge == false)
		{
			CreateEnemyAttackEffect(GameManager.Instance.GetEnemy(), 7, 1.2f);
		}
		else
		{
			CreateEnemyDodgeEffect(GameManager.Instance.GetEnemy(), (0.3f));
		}
		
		for(int i = 0; i < 10; ++i)
		{
			if (isDodge == false)
			{
				GameManager.Instance.PlayerAttack(1.2f + (i * 0.1f) + 0.2f, true);
			}
		}
		
		if (isDodge == false)
		{
			GameManager.Instance.ShowCritcal(1.2f + 0.3f, false);
		}

		StartCoroutine(GameManager.Instance.CreateSound(sfx_destroyBlock[1],
		                                                Vector3.zero, 0.0f));
		
		HexaManager.Instance.blockBoard.GetComponent<ObjectShake>().
			Shake(0.4f, 0.0f, 0.03f);
		
		HexaManager.Instance.comboCnt++;
		HexaManager.Instance.ComboCount();

		StartCoroutine(BlockAnimationEnd(0.8f));
	}
	
	/// <summary>
	/// Destroys only the tapped block and calls IncreaseAttackSkill on the player FSM. Unlike the
	/// area skills, it leaves gameState unchanged and advances the fever count.
	/// </summary>
	public void Skill5(Block _block)
	{
		if(_block == null)
		{
			return;
		}

		_blockDestroyEnd = true;

		Vector2 pos = _block.GetBlockPosition();

		EffectManager.Instance.GetEffectForType("destroy_block", (Vector3)pos, Quaternion.identity, true);
		ObjectManager.Instance.PoolObject(_block.gameObject);
		HexaManager.Instance.scoreDestroyCnt++;
		GameManager.Instance.GetPlayerFsm().IncreaseAttackSkill();

		HexaManager.Instance.comboCnt++;
		GameManager.Instance.SetFeverCount(true);
		HexaManager.Instance.ComboCount();

		StartCoroutine(GameManager.Instance.CreateSound(sfx_destroyBlock[3],
		                                                Vector3.zero, 0.0f));

		StartCoroutine(BlockAnimationEnd(0.02f));
	}
	
	/// <summary>
	/// Works like Skill5 but calls IncreaseDodgeSkill and plays clip 4.
	/// </summary>
	public void Skill6(Block _block)
	{
		if(_block == null)
		{
			return;
		}

		_blockDestroyEnd = true;

		Vector2 pos = _block.GetBlockPosition();

		EffectManager.Instance.GetEffectForType("destroy_block", (Vector3)pos, Quaternion.identity, true);
		ObjectManager.Instance.PoolObject(_block.gameObject);
		HexaManager.Instance.scoreDestroyCnt++;
		GameManager.Instance.GetPlayerFsm().IncreaseDodgeSkill();

		HexaManager.Instance.comboCnt++;
		GameManager.Instance.SetFeverCount(true);
		HexaManager.Instance.ComboCount();

		StartCoroutine(GameManager.Instance.CreateSound(sfx_destroyBlock[4],
		                                                Vector3.zero, 0.0f));

		StartCoroutine(BlockAnimationEnd(0.02f));
	}
	
	/// <summary>
	/// Works like Skill5 but calls HealSkill(false) and plays clip 0.
	/// </summary>
	public void Skill7(Block _block)
	{
		if(_block == null)
		{
			return;
		}

		_blockDestroyEnd = true;

		Vector2 pos = _block.GetBlockPosition();

		EffectManager.Instance.GetEffectForType("destroy_block", (Vector3)pos, Quaternion.identity, true);
		ObjectManager.Instance.PoolObject(_block.gameObject);
		HexaManager.Instance.scoreDestroyCnt++;
		GameManager.Instance.GetPlayerFsm().HealSkill(false);

		HexaManager.Instance.comboCnt++;
		GameManager.Instance.SetFeverCount(true);
		HexaManager.Instance.ComboCount();

		StartCoroutine(GameManager.Instance.CreateSound(sfx_destroyBlock[0],
		                                                Vector3.zero, 0.0f));

		StartCoroutine(BlockAnimationEnd(0.02f));
	}
	
	/// <summary>
	/// Destroys every block whose type equals the tapped block's type minus 8, and switches the
	/// background to the skill state until BlockAnimationEnd restores it.
	/// </summary>
	public void Skill9(Block _block)
	{
		if(_block == null)
		{
			return;
		}

		_blockDestroyEnd = true;

		GameManager.Instance.gameState = GameManager.GameState.ANIMATION;
		GameManager.Instance.SetGameBgState((int)GameState.SKILL);
		int cnt = 0;
		
		Vector2 blockIndex = _block.GetBlockIndex();
		Vector2 blockPos = _block.GetBlockPosition();
		
		// Example: tapping a block of type 10 clears every block of type 2.
		int type = _block.GetBlockType() - 8;
		
		for(int i = 0 ; i < HexaManager.Instance.TILE_NUM.x; ++i)
		{
			for(int j = 0 ; j < HexaManager.Instance.TILE_NUM.y; ++j)
			{
				if(HexaManager.Instance.blocks[i, j].GetBlockIndex() != blockIndex &&
				   HexaManager.Instance.blocks[i, j].GetBlockType() == type)
				{
					HexaManager.Instance.skillBlock.Add(HexaManager.Instance.blocks[i, j]);
				}
			}
		}
		
		EffectManager.Instance.GetEffectForType("destroy_skill", blockPos , true);
		ObjectManager.Instance.PoolObject(_block.gameObject);
		HexaManager.Instance.scoreDestroyCnt++;
		
		bool isDodge = GameManager.Instance.EnemyDodgeCalculate();
		
		foreach (Block skill in HexaManager.Instance.skillBlock) 
		{
			skill.anim.SetInteger("state", (int)BlockAnimation.IDLE);
			HexaManager.Instance.BlockRelease(skill.GetBlockIndex());
			HexaManager.Instance.scoreDestroyCnt++;
			
			// particle Go!
			Vector3 startPos = (Vector3)skill.GetBlockPosition();
			Vector3 targetPos = GameManager.Instance.GetEnemy().transform.position;
			
			GameObject goEffect = EffectManager.Instance.GetEffectForType("starPaticle", 
			                                                              (Vector2)startPos, true);
			goEffect.GetComponent<MoveEffect>().stopTime = 0.8f + (0.05f * cnt);
			StartCoroutine(goEffect.GetComponent<MoveEffect>().TimerStop());
			goEffect.GetComponent<MoveEffect>().StartTween(0.7f + (0.05f * cnt), targetPos, 
			                                               EaseType.Linear, (0.05f * cnt), null);
			
			// All bursts and poolings happen together at 0.1 s, while the stars stay staggered by
			// 0.05 * cnt.
			StartCoroutine(CreateEffect("destroy_skill", 
			                            (Vector3)skill.GetBlockPosition(), 0.1f, skill.gameObject));
			
			cnt++;
		}
		
		// On a hit the schedule is fixed: the effect at 1.2 s, ten attacks at 1.4..2.3 s and the
		// critical at 1.5 s. Only the dodge timing, the shake length and the ending delay depend
		// on cnt.
		if(isDodge == false)
		{
			CreateEnemyAttackEffect(GameManager.Instance.GetEnemy(), 7, 1.2f);
		}
		else
		{
			CreateEnemyDodgeEffect(GameManager.Instance.GetEnemy(), (cnt * 0.1f) + 0.2f);
		}
		
		for(int i = 0; i < 10; ++i)
		{
			if (isDodge == false)
			{
				GameManager.Instance.PlayerAttack(1.2f + (i * 0.1f) + 0.2f, true);
			}
		}
		
		if (isDodge == false)
		{
			GameManager.Instance.ShowCritcal(1.2f + 0.3f, false);
		}
		
		HexaManager.Instance.blockBoard.GetComponent<ObjectShake>().
			Shake((cnt * 0.2f), 0.0f, 0.03f);

		HexaManager.Instance.comboCnt++;
		HexaManager.Instance.ComboCount();

		StartCoroutine(BlockAnimationEnd(((cnt -1) * 0.1f) + 0.02f));
	}
	
	/// <summary>
	/// Destroys the tapped block's neighbours out to distance 7 in six directions, 42 candidate
	/// cells in all, and reveals them in groups of three.
	/// </summary>
	public void Skill11(Block _block)
	{
		if(_block == null)
		{
			return;
		}

		_blockDestroyEnd = true;

		GameManager.Instance.gameState = GameManager.GameState.ANIMATION;
		GameManager.Instance.SetGameBgState((int)GameState.SKILL);
		int cnt = 0;
		int waitTime = 0;
		
		Vector2 blockIndex = _block.GetBlockIndex();
		Vector2 blockPos = _block.GetBlockPosition();
		
		// Each group of six holds, for distance k, the cells k rows above and below and two cells
		// in each of columns x-k and x+k. The row offsets differ by column parity because odd and
		// even columns are shifted against each other.
		if(_block.GetBlockIndex().x % 2 == 0)
		{
			AddBlock(blockIndex.x, blockIndex.y - 1);
			AddBlock(blockIndex.x + 1, blockIndex.y);
			AddBlock(blockIndex.x + 1, blockIndex.y + 1);
			AddBlock(blockIndex.x, blockIndex.y + 1);
			AddBlock(blockIndex.x - 1, blockIndex.y + 1);
			AddBlock(blockIndex.x - 1, blockIndex.y);

			AddBlock(blockIndex.x, blockIndex.y - 2);
			AddBlock(blockIndex.x + 2, blockIndex.y - 1);
			AddBlock(blockIndex.x + 2, blockIndex.y + 1);
			AddBlock(blockIndex.x, blockIndex.y + 2);
			AddBlock(blockIndex.x - 2, blockIndex.y + 1);
			AddBlock(blockIndex.x - 2, blockIndex.y - 1);

			AddBlock(blockIndex.x, blockIndex.y - 3);
			AddBlock(blockIndex.x + 3, blockIndex.y - 1);
			AddBlock(blockIndex.x + 3, blockIndex.y + 2);
			AddBlock(blockIndex.x, blockIndex.y + 3);
			AddBlock(blockIndex.x - 3, blockIndex.y + 2);
			AddBlock(blockIndex.x - 3, blockIndex.y - 1);

			AddBlock(blockIndex.x, blockIndex.y - 4);
			AddBlock(blockIndex.x + 4, blockIndex.y - 2);
			AddBlock(blockIndex.x + 4, blockIndex.y + 2);
			AddBlock(blockIndex.x, blockIndex.y + 4);
			AddBlock(blockIndex.x - 4, blockIndex.y + 2);
			AddBlock(blockIndex.x - 4, blockIndex.y - 2);

			AddBlock(blockIndex.x, blockIndex.y - 5);
			AddBlock(blockIndex.x + 5, blockIndex.y - 2);
			AddBlock(blockIndex.x + 5, blockIndex.y + 3);
			AddBlock(blockIndex.x, blockIndex.y + 5);
			AddBlock(blockIndex.x - 5, blockIndex.y + 3);
			AddBlock(blockIndex.x - 5, blockIndex.y - 2);

			AddBlock(blockIndex.x, blockIndex.y - 6);
			AddBlock(blockIndex.x + 6, blockIndex.y - 3);
			AddBlock(blockIndex.x + 6, blockIndex.y + 3);
			AddBlock(blockIndex.x, blockIndex.y + 6);
			AddBlock(blockIndex.x - 6, blockIndex.y + 3);
			AddBlock(blockIndex.x - 6, blockIndex.y - 3);

			AddBlock(blockIndex.x, blockIndex.y - 7);
			AddBlock(blockIndex.x + 7, blockIndex.y - 3);
			AddBlock(blockIndex.x + 7, blockIndex.y + 4);
			AddBlock(blockIndex.x, blockIndex.y + 7);
			AddBlock(blockIndex.x - 7, blockIndex.y + 4);
			AddBlock(blockIndex.x - 7, blockIndex.y - 3);
		}
		else
		{
			AddBlock(blockIndex.x, blockIndex.y - 1);
			AddBlock(blockIndex.x + 1, blockIndex.y - 1);
			AddBlock(blockIndex.x + 1, blockIndex.y);
			AddBlock(blockIndex.x, blockIndex.y + 1);
			AddBlock(blockIndex.x - 1, blockIndex.y);
			AddBlock(blockIndex.x - 1, blockIndex.y - 1);
		
			AddBlock(blockIndex.x, blockIndex.y - 2);
			AddBlock(blockIndex.x + 2, blockIndex.y - 1);
			AddBlock(blockIndex.x + 2, blockIndex.y + 1);
			AddBlock(blockIndex.x, blockIndex.y + 2);
			AddBlock(blockIndex.x - 2, blockIndex.y + 1);
			AddBlock(blockIndex.x - 2, blockIndex.y - 1);

			AddBlock(blockIndex.x, blockIndex.y - 3);
			AddBlock(blockIndex.x + 3, blockIndex.y - 2);
			AddBlock(blockIndex.x + 3, blockIndex.y + 1);
			AddBlock(blockIndex.x, blockIndex.y + 3);
			AddBlock(blockIndex.x - 3, blockIndex.y + 1);
			AddBlock(blockIndex.x - 3, blockIndex.y - 2);

			AddBlock(blockIndex.x, blockIndex.y - 4);
			AddBlock(blockIndex.x + 4, blockIndex.y - 2);
			AddBlock(blockIndex.x + 4, blockIndex.y + 2);
			AddBlock(blockIndex.x, blockIndex.y + 4);
			AddBlock(blockIndex.x - 4, blockIndex.y + 2);
			AddBlock(blockIndex.x - 4, blockIndex.y - 2);

			AddBlock(blockIndex.x, blockIndex.y - 5);
			AddBlock(blockIndex.x + 5, blockIndex.y - 3);
			AddBlock(blockIndex.x + 5, blockIndex.y + 2);
			AddBlock(blockIndex.x, blockIndex.y + 5);
			AddBlock(blockIndex.x - 5, blockIndex.y + 2);
			AddBlock(blockIndex.x - 5, blockIndex.y - 3);

			AddBlock(blockIndex.x, blockIndex.y - 6);
			AddBlock(blockIndex.x + 6, blockIndex.y - 3);
			AddBlock(blockIndex.x + 6, blockIndex.y + 3);
			AddBlock(blockIndex.x, blockIndex.y + 6);
			AddBlock(blockIndex.x - 6, blockIndex.y + 3);
			AddBlock(blockIndex.x - 6, blockIndex.y - 3);
			
			AddBlock(blockIndex.x, blockIndex.y - 7);
			AddBlock(blockIndex.x + 7, blockIndex.y - 4);
			AddBlock(blockIndex.x + 7, blockIndex.y + 3);
			AddBlock(blockIndex.x, blockIndex.y + 7);
			AddBlock(blockIndex.x - 7, blockIndex.y + 3);
			AddBlock(blockIndex.x - 7, blockIndex.y - 4);
		}

		EffectManager.Instance.GetEffectForType("destroy_skill_4", (Vector3)blockPos, Quaternion.identity, true);
		ObjectManager.Instance.PoolObject(_block.gameObject);
		HexaManager.Instance.scoreDestroyCnt++;
		
		bool isDodge = GameManager.Instance.EnemyDodgeCalculate();
		
		foreach (Block skill in HexaManager.Instance.skillBlock) 
		{
			skill.anim.SetInteger("state", (int)BlockAnimation.IDLE);
			HexaManager.Instance.BlockRelease(skill.GetBlockIndex());
			HexaManager.Instance.scoreDestroyCnt++;
			
			// particle Go!
			Vector3 targetPos = GameManager.Instance.GetEnemy().transform.position;
			
			// waitTime rises after every third block, so blocks burst in threes at 1.5, 1.6, 1.7 s
			// and so on, and each star starts with its block's burst.
			StartCoroutine(CreateEffect("destroy_block_4",
			                            (Vector3)skill.GetBlockPosition(),
			                            (waitTime * 0.1f) + 1.5f, skill.gameObject));
			StartCoroutine(CreateStarEffect((Vector3)skill.GetBlockPosition(), targetPos,
			                                 (waitTime * 0.1f) + 1.5f));

			cnt++;
			if(cnt % 3 == 0)
			{
				waitTime++;
			}
		}
		
		// Timing follows the final waitTime. Example with 9 blocks: waitTime ends at 3, so the
		// effect lands at 2.0 s, attacks run 2.0..2.9 s, the critical comes at 2.1 s, the shake
		// lasts 1.8 s and the ending waits 1.72 s.
		if(isDodge == false)
		{
			CreateEnemyAttackEffect(GameManager.Instance.GetEnemy(), 7, 
			                        ((waitTime * 0.1f) + 1.5f) + 0.2f);
		}
		else
		{
			CreateEnemyDodgeEffect(GameManager.Instance.GetEnemy(), 
			                       ((waitTime * 0.1f) + 1.5f) + 0.2f);
		}
		
		for(int i = 0; i < 10; ++i)
		{
			if (isDodge == false)
			{
				GameManager.Instance.PlayerAttack(((waitTime) * 0.1f + 1.5f)
				                                  + (i * 0.1f) + 0.2f, true);
			}
		}
		
		if (isDodge == false)
		{
			GameManager.Instance.ShowCritcal(((waitTime) * 0.1f + 1.5f) + 0.1f + 0.2f, false);
		}
		
		HexaManager.Instance.blockBoard.GetComponent<ObjectShake>().
			Shake(((waitTime) * 0.1f + 1.5f), 0.0f, 0.03f);

		HexaManager.Instance.comboCnt++;
		HexaManager.Instance.ComboCount();

		StartCoroutine(BlockAnimationEnd(((waitTime -1) * 0.1f) + 1.5f + 0.02f));
	}

	/// <summary>
	/// Turns the tapped block back to type 0 instead of removing it, then drops the colour paint
	/// over its column.
	/// </summary>
	public void Skill15(Block _block)
	{
		if(_block == null)
		{
			return;
		}

		_blockDestroyEnd = true;

		GameManager.Instance.gameState = GameManager.GameState.ANIMATION;

		Vector3 blockPos = (Vector3)_block.GetBlockPosition();

		EffectManager.Instance.GetEffectForType("destroy_block", (Vector2)blockPos , true);
		_block.SetBlockType(0);
		HexaManager.Instance.scoreDestroyCnt++;

		// Column 0 or 7 is clamped to 1 or 6 by StartColorSkill.
		StartColorSkill((int)_block.currentIndex.x);
	}

	// M_Coroutine
	private IEnumerator RemoveElectric(GameObject obj, float time)
	{
		yield return new WaitForSeconds(time);
		EffectManager.Instance.PoolEffect(obj);
	}

	// M_Method
	private void AddBlock(float x, float y)
	{
		// Indices come in as floats from Vector2 arithmetic and are cast to int; cells that
		// IdxCheck rejects are dropped without notice.
		if(IdxCheck((int)x, (int)y))
		{
			HexaManager.Instance.skillBlock.Add(HexaManager.Instance.blocks[(int)x, (int)y]);
		}
	}
	
	// M_Method
	private bool IdxCheck(int x, int y)
	{
		// Accepts a cell only if it is on the board, is not empty, and holds a type below
		// blockAll.
		if(x >= 0 && x < HexaManager.Instance.TILE_NUM.x &&
		   y >= 0 && y < HexaManager.Instance.TILE_NUM.y)
		{
			if(HexaManager.Instance.blocks[x, y] == null)
			{
				return false;
			}

			if(HexaManager.Instance.blocks[x, y].GetBlockType() >= HexaManager.Instance.blockAll)
			{
				return false;
			}

			return true;
		}	
		return false;
	}
	
	// M_Method
	private void CreateEnemyAttackEffect(GameObject target, int type, float delay = 0f)
	{
		// Type 7 spawns all five colour effects plus attackEff_6_skill at the same moment; any
		// value other than 1..5 or 7 shows nothing.
		string effName = string.Empty;
		
		switch(type)
		{
		
		case 1:
		{
			effName = "attackEff_1_a";
			StartCoroutine(ShowAttackEffect(target, effName, delay));
		}
			break;
		case 2:
		{
			effName = "attackEff_2_a";
			StartCoroutine(ShowAttackEffect(target, effName, delay));
		}
			break;
		case 3:
		{
			effName = "attackEff_3_a";
			StartCoroutine(ShowAttackEffect(target, effName, delay));
		}
			break;
		case 4:
		{
			effName = "attackEff_4_a";
			StartCoroutine(ShowAttackEffect(target, effName, delay));
		}
			break;
		case 5:
		{
			effName = "attackEff_5_a";
			StartCoroutine(ShowAttackEffect(target, effName, delay));
		}
			break;
		case 7:
		{
			effName = "attackEff_1_a";
			StartCoroutine(ShowAttackEffect(target, effName, delay));
			
			effName = "attackEff_2_a";
			StartCoroutine(ShowAttackEffect(target, effName, delay));
			
			effName = "attackEff_3_a";
			StartCoroutine(ShowAttackEffect(target, effName, delay));
			
			effName = "attackEff_4_a";
			StartCoroutine(ShowAttackEffect(target, effName, delay));
			
			effName = "attackEff_5_a";
			StartCoroutine(ShowAttackEffect(target, effName, delay));
			
			effName = "attackEff_6_skill";
			StartCoroutine(ShowAttackEffect(target, effName, delay));
		}
			break;
		}
	}
	
	// M_Method
	private void CreateEnemyDodgeEffect(GameObject target, float delay = 0f)
	{
		StartCoroutine(ShowAttackEffect(target, "dodge", delay));
	}
	
	// M_Coroutine
	private IEnumerator ShowAttackEffect(GameObject target, string effname, float delay)
	{
		yield return new WaitForSeconds(delay);
		// The target's position is read when the delay ends, not when the effect was scheduled.
		EffectManager.Instance.GetEffectForType(effname, (Vector2)target.transform.position, true);
		yield return null;
	}
	
	// M_Coroutine
	private IEnumerator CreateStarEffect(Vector3 startPos, Vector3 endPos, float delay)
	{
		// A delayed version of the star launch, used by Skill11 so each star starts together with
		// its block's burst.
		yield return new WaitForSeconds(delay);
		GameObject _eff = EffectManager.Instance.GetEffectForType("starPaticle", 
		                                          (Vector2)startPos, true);
		_eff.GetComponent<MoveEffect>().stopTime = 0.85f;
		StartCoroutine(_eff.GetComponent<MoveEffect>().TimerStop());
		_eff.GetComponent<MoveEffect>().StartTween(0.75f, endPos, EaseType.Linear, 0.05f, null);
	}
	
	// M_Coroutine
	private IEnumerator CreateEffect(string effname, Vector3 pos, float delay, GameObject go = null)
	{
		// The block object stays on screen until this delay passes, then goes to the pool together
		// with its burst.
		yield return new WaitForSeconds(delay);
		
		EffectManager.Instance.GetEffectForType(effname, (Vector2)pos, true);
		
		if(go != null)
		{
			ObjectManager.Instance.PoolObject(go);
		}
		yield return null;
	}
	
	// M_Coroutine
	public IEnumerator CreateSound(AudioClip ac, Vector3 pos, float _t = 0f)
	{
		// Takes a pooled GoSound object at pos and plays ac on its AudioSource after _t seconds.
		yield return new WaitForSeconds(_t);
		GameObject _goSound = ObjectManager.Instance.GetObjectForType("GoSound", 
		                                                              (Vector2)pos, true);
		_goSound.GetComponent<AudioSource>().clip= ac;
		_goSound.GetComponent<AudioSource>().Play();
	}
	
	// M_Coroutine
	private IEnumerator BlockAnimationEnd(float delay)
	{
		// Most destruction paths end here. Until the delay passes, _blockDestroyEnd stays true and
		// BtnSkill1 and BtnSkill3 refuse to run.
		yield return new WaitForSeconds(delay);
		GameManager.Instance.SetGameBgState((int)GameState.NORMAL);
		_blockDestroyEnd = false;
		GameManager.Instance.TutorialCounting();
		yield return null;
	}
	
	// M_Method
	public void BlockClear()
	{
		// Returns matched blocks to the idle animation without destroying them, and empties both
		// selection lists. It is the only method in this class that clears skillBlock.
		if(HexaManager.Instance.matchBlock.Count != 0)
		{
			for(int i = 0; i < HexaManager.Instance.matchBlock.Count; ++i)
			{
				HexaManager.Instance.BlockRelease(HexaManager.Instance.matchBlock[i].GetBlockIndex());
				HexaManager.Instance.matchBlock[i].anim.SetInteger("state", (int)BlockAnimation.IDLE);
			}
			
			HexaManager.Instance.matchBlock.Clear();
		}
		if(HexaManager.Instance.skillBlock.Count != 0)
		{
			HexaManager.Instance.skillBlock.Clear();
		}
	}

	/// <summary>
	/// Destroys every block of one randomly chosen type and locks the skill buttons for two
	/// seconds.
	/// </summary>
	public void BtnSkill3()
	{
		// Called before the checks, so it runs even when the button press is rejected.
		HexaManager.Instance.ReGameBlockReset();
		
		if(GameManager.Instance.gameState != GameManager.GameState.PLAY)
		{
			return;
		}
		if(isSkillEnd || _blockDestroyEnd)
		{
			return;
		}

		// Refuses to run while any cell is empty or any block is still moving, so the board must
		// be settled.
		for(int i = 0; i < HexaManager.Instance.TILE_NUM.x; i++)
		{
			for(int j = 0; j < HexaManager.Instance.TILE_NUM.y; j++)
			{
				if(HexaManager.Instance.blocks[i, j] == null)
				{
					return;
				}
				if(HexaManager.Instance.blocks[i, j].IsBlockMove())
				{
					return;
				}
			}
		}

		isSkillEnd = true;
		GameManager.Instance.SetSkillState((int)SkillType.USE);

		_blockDestroyEnd = true;
		
		GameManager.Instance.gameState = GameManager.GameState.ANIMATION;

		int cnt = 0;

		int randType = 0;
		// Keeps drawing random cells until one holds a type below 6, and that type becomes the
		// target, so types with more blocks on the board are more likely to be chosen.
		while(true)
		{
			int x = UnityEngine.Random.Range(0, (int)HexaManager.Instance.TILE_NUM.x);
			int y = UnityEngine.Random.Range(0, (int)HexaManager.Instance.TILE_NUM.y);
			if(HexaManager.Instance.blocks[x, y].GetBlockType() < 6)
			{
				randType = HexaManager.Instance.blocks[x, y].GetBlockType();
				break;
			}
		}

		// Tutorial step 10 forces type 2.
		if(GameManager.Instance.tutoCount == 10)	// 튜토리얼 선명으로
		{
			randType = 2;
		}

		for(int i = 0; i < (int)HexaManager.Instance.TILE_NUM.x; ++i)
		{
			for(int j = 0; j < (int)HexaManager.Instance.TILE_NUM.y; ++j)
			{
				if(HexaManager.Instance.blocks[i, j].GetBlockType() == randType)
				{
					HexaManager.Instance.skillBlock.Add(HexaManager.Instance.blocks[i, j]);
				}
			}
		}
		
		bool isDodge = GameManager.Instance.EnemyDodgeCalculate();
		
		foreach (Block skill in HexaManager.Instance.skillBlock) 
		{
			skill.anim.SetInteger("state", (int)BlockAnimation.IDLE);
			HexaManager.Instance.BlockRelease(skill.GetBlockIndex());
			HexaManager.Instance.scoreDestroyCnt++;
			
			// particle Go!
			Vector3 startPos = (Vector3)skill.GetBlockPosition();
			Vector3 targetPos = GameManager.Instance.GetEnemy().transform.position;
			
			GameObject goEffect = EffectManager.Instance.GetEffectForType("starPaticle", 
			                                                              (Vector2)startPos, true);
			goEffect.GetComponent<MoveEffect>().stopTime = 0.85f;
			StartCoroutine(goEffect.GetComponent<MoveEffect>().TimerStop());
			goEffect.GetComponent<MoveEffect>().StartTween(0.75f, targetPos, EaseType.Linear, 0.05f, null);

			// Unlike the block skills, this schedules one PlayerAttack per destroyed block,
			// starting at 1.4 s and spaced 0.1 s apart.
			if(isDodge == false)
			{
				GameManager.Instance.PlayerAttack(1.2f + (cnt * 0.1f) + 0.2f, true);
			}
			
			StartCoroutine(CreateEffect("destroy_skill", 
			                            (Vector3)skill.GetBlockPosition(), 0.1f, skill.gameObject));
			
			cnt++;
		}
		
		if(isDodge == false)
		{
			CreateEnemyAttackEffect(GameManager.Instance.GetEnemy(), 7, 1.2f);
		}
		else
		{
			CreateEnemyDodgeEffect(GameManager.Instance.GetEnemy(), 0.3f);
		}
		
		if (isDodge == false)
		{
			GameManager.Instance.ShowCritcal(1.2f + 0.3f, false);
		}
		
		StartCoroutine(GameManager.Instance.CreateSound(sfx_skill[2],
		                                                Vector3.zero, 0.0f));
		
		HexaManager.Instance.blockBoard.GetComponent<ObjectShake>().
			Shake(0.4f, 0.0f, 0.03f);
		
		HexaManager.Instance.comboCnt++;
		HexaManager.Instance.ComboCount();
		
		// BlockAnimationEnd frees the board after 0.5 s, and ShowSkill releases the buttons after
		// 2 s.
		StartCoroutine(BlockAnimationEnd(0.5f));
		StartCoroutine(ShowSkill());
	}

	/// <summary>
	/// Button version of the colour skill, allowed only in PLAY state, with the button lock free
	/// and no destruction running.
	/// </summary>
	public void BtnSkill1()
	{
		HexaManager.Instance.ReGameBlockReset();
		
		if(GameManager.Instance.gameState != GameManager.GameState.PLAY)
		{
			return;
		}
		if(isSkillEnd || _blockDestroyEnd)
		{
			return;
		}

		isSkillEnd = true;
		_blockDestroyEnd = true;
		GameManager.Instance.SetSkillState((int)SkillType.USE);
		GameManager.Instance.gameState = GameManager.GameState.ANIMATION;
		StartColorSkill(UnityEngine.Random.Range(0, 8));	
		StartCoroutine(GameManager.Instance.CreateSound(sfx_skill[0],
		                                                Vector3.zero, 0.0f));
		StartCoroutine(ShowSkill());
	}

	/// <summary>
	/// Heals through the player FSM. It is also allowed in ANIMATION and ignores _blockDestroyEnd,
	/// so it can run during a destruction.
	/// </summary>
	public void BtnSkill2()
	{
		HexaManager.Instance.ReGameBlockReset();
		
		if(GameManager.Instance.gameState != GameManager.GameState.PLAY &&
		   GameManager.Instance.gameState != GameManager.GameState.ANIMATION)
		{
			return;
		}
		if(isSkillEnd)
		{
			return;
		}
		StartCoroutine(GameManager.Instance.CreateSound(sfx_skill[1],
		                                                Vector3.zero, 0.0f));
		isSkillEnd = true;
		GameManager.Instance.SetSkillState((int)SkillType.USE);
		GameManager.Instance.GetPlayerFsm().HealSkill(true);
		StartCoroutine(ShowSkill());
		// No BlockAnimationEnd is started here, so the tutorial is advanced directly.
		GameManager.Instance.TutorialCounting();
	}

	public void BtnSkill4()
	{
		
	}

	/// <summary>
	/// Two-second cooldown shared by all button skills: afterwards it sets the skill state back to
	/// IDLE and clears isSkillEnd.
	/// </summary>
	private IEnumerator ShowSkill()
	{
		yield return new WaitForSeconds(2f);
		GameManager.Instance.SetSkillState((int)SkillType.IDLE);
		isSkillEnd = false;
		yield return null;
	}
}
