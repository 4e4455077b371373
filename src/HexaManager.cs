/*
 * Runs a hexagonal match board. DataInit reads the grid size and combo settings from the first
 * hexa data entry and must run before BlockInit, which lays out the background tiles and allocates
 * the block grid. A press chain is built in matchBlock: CheckNearBlock, CheckBlockType and
 * CheckBlockList vet each step, and BlockPress and BlockRelease draw and clear its dots and lines.
 * DestroyBlock empties cells and opens a combo window, and EmptyBlockFill then drops blocks down
 * and spawns new ones. ComboSystem ends combos that stop growing and schedules ThreeBlockCheck,
 * which calls Checking to find boards with no move left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HexaManager : MonoBehaviour {
	
	[System.NonSerialized]
	public Vector2 TILE_NUM;
	[System.NonSerialized]
	public Vector2 TILE_SIZE;
	[System.NonSerialized]
	public float TILE_MARGIN_HIGHT;
	[System.NonSerialized]
	public int DESTROY_BLOCK_COUNT;
	[System.NonSerialized]
	public float COMBO_TIME;
	[System.NonSerialized]
	public int SKILL_1_COMBO;
	[System.NonSerialized]
	public int SKILL_2_COMBO;
	[System.NonSerialized]
	public int SKILL_3_COMBO;
	[System.NonSerialized]
	public int SKILL_4_COMBO;
	[System.NonSerialized]
	public int SKILL_5_COMBO;
	
	public GameObject board;
	public GameObject blockBgPrefab;
	
	/// <summary>
	/// Background tiles, indexed with row 0 at the bottom, the reverse of blocks; a block row y
	/// maps to tile row _adjustY - y.
	/// </summary>
	public GameObject[,] blockBg;
	public GameObject blockBoard;
	/// <summary>
	/// Live blocks, with row 0 at the top; an empty cell is null.
	/// </summary>
	public Block[,] blocks;
	
	public int CurrentDestroyBolckCnt;
	
	public GameObject noMoreMoves;
	
	public GameObject comboObj;
	public int comboCnt = 0;
	public int scoreComboCnt = 0;
	public int scoreDestroyCnt = 0;
	
	/// <summary>
	/// Last row index (rows - 1), used to flip between block rows and on-screen height.
	/// </summary>
	private int _adjustY;
	
	/// <summary>
	/// Blocks in the current press chain, in the order they joined; the last entry is the most
	/// recent one.
	/// </summary>
	public List<Block> matchBlock = new List<Block>();
	public List<Block> skillBlock = new List<Block>();
	public List<Block> feverBlock = new List<Block>();
	
	public List<GameObject> linList = new List<GameObject>();
	public List<GameObject> dotList = new List<GameObject>();
	
	[System.NonSerialized]
	public int blockAll = 5;
	
	/// <summary>
	/// Cleared by BlockPress, so ThreeBlockCheck runs Checking once after each press.
	/// </summary>
	private bool _threeBlockCheck = true;
	/// <summary>
	/// Cleared by BlockPress, so the next BlockRelease resets every tile and block animation once.
	/// </summary>
	private bool _tileReset = true;
	
	private bool _instanceSkillBlick = true;
	
	/// <summary>
	/// Nonzero while a combo window is open; DestroyBlock sets it and ComboSystem waits on it.
	/// </summary>
	private float _comboTime = 0;
	
	/// <summary>
	/// Optional fixed type sequence for tutorial stages; while it is set, new blocks take their
	/// types from it in order.
	/// </summary>
	private int[] _tutoBlock;
	private int _tutoBlockCount = 0;
	
	private int _randomCount;
	
	private int itemCount;
	private int startItemCount;
	
	//static singleton
    public static HexaManager Instance
    {
        get { return _instance; }
    }
	
	private static HexaManager _instance;

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
	}
	
	/// <summary>
	/// Reads only entry 0 of the hexa data list, and must run before BlockInit, which needs blockBg
	/// and _adjustY.
	/// </summary>
	public void DataInit(){
		TILE_NUM = new Vector2(DataManager.Instance.hexaData.list[0].tile_x, DataManager.Instance.hexaData.list[0].tile_y);
		TILE_SIZE = new Vector2(DataManager.Instance.hexaData.list[0].size_x, DataManager.Instance.hexaData.list[0].size_y);
		TILE_MARGIN_HIGHT = DataManager.Instance.hexaData.list[0].tile_margin_height;
		
		DESTROY_BLOCK_COUNT = DataManager.Instance.hexaData.list[0].destroy_block_count;
		COMBO_TIME = DataManager.Instance.hexaData.list[0].combo_time;
		SKILL_1_COMBO = DataManager.Instance.hexaData.list[0].skill_1_combo;
		SKILL_2_COMBO = DataManager.Instance.hexaData.list[0].skill_2_combo;
		SKILL_3_COMBO = DataManager.Instance.hexaData.list[0].skill_3_combo;
		SKILL_4_COMBO = DataManager.Instance.hexaData.list[0].skill_4_combo;
		SKILL_5_COMBO = DataManager.Instance.hexaData.list[0].skill_5_combo;
		
		blockBg = new GameObject[(int)TILE_NUM.x, (int)TILE_NUM.y];
		
		_adjustY = (int)TILE_NUM.y - 1;
		
		// Centres the columns horizontally: with 7 columns of width 1 the board moves to x = -3,
		// so column centres 0..6 span -3..3.
		board.transform.position = new Vector2((TILE_NUM.x - 1) * (TILE_SIZE.x) * 0.5f * -1, -2);
		blockBoard.transform.position = new Vector2((TILE_NUM.x - 1) * (TILE_SIZE.x) * 0.5f * -1, -2);
		
		_randomCount = Random.Range(10, 20);
	}
	
	/// <summary>
	/// Each background tile is placed bottom-up (iy times height) and given its index in block-row
	/// terms through _adjustY - iy. In single-player mode the selected map may switch on a tutorial
	/// block sequence.
	/// </summary>
	public void BlockInit(){
		for(int ix=0;ix<TILE_NUM.x;ix++){
			for(int iy=0;iy<TILE_NUM.y;iy++){
				var marginHight = ix%2==0 ? 0:TILE_MARGIN_HIGHT;
				blockBg[ix, iy] = ObjectManager.Instance.GetObjectForType("blockBg", Vector2.zero, true);
				blockBg[ix, iy].transform.parent = board.transform;
				blockBg[ix, iy].transform.localPosition = new Vector2(ix*TILE_SIZE.x, iy*TILE_SIZE.y+marginHight);
				blockBg[ix, iy].GetComponent<BlockBg>().SetIndex(ix, _adjustY - iy);
			}
		}
		
		blocks = new Block[(int)TILE_NUM.x,(int)TILE_NUM.y];
		
		if(DataManager.Instance.gameMode == GameMode.SingleGame){
			CustomBlockSet(DataManager.Instance.SelectMapIndex);
		}
	}
	
	
	/// <summary>
	/// Loops forever, one combo window per pass. It snapshots comboCnt and, if a window is open,
	/// restarts ThreeBlockCheck and waits the window out. If comboCnt did not change meanwhile, the
	/// combo, the window and the fever count are reset. With no window open, this check comes after
	/// one frame, so an idle combo is cleared almost at once.
	/// </summary>
	public IEnumerator ComboSystem(){
		while(true){
			var oldComboCnt = comboCnt;
			_instanceSkillBlick = false;
			if(_comboTime > 0){
				// Stopping by name first keeps a single pending check, which each new window
				// pushes back.
				StopCoroutine("ThreeBlockCheck");
				StartCoroutine("ThreeBlockCheck", oldComboCnt);
				yield return new WaitForSeconds(_comboTime);
			}else{
				yield return null;
			}
			
			if(oldComboCnt == comboCnt){
				comboCnt = 0;
				_comboTime = 0;
				GameManager.Instance.SetFeverCount(false);
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Waits half a second, then runs the no-move check only if a press happened since the last
	/// check and play is still on. Setting the flag back limits it to one check per press.
	/// </summary>
	IEnumerator ThreeBlockCheck(int count){
		yield return new WaitForSeconds(0.5f);
		if(!_threeBlockCheck && GameManager.Instance.gameState == GameManager.GameState.PLAY){
			_threeBlockCheck = true;
			Checking();
		}
	}
	
	/// <summary>
	/// Converts a block index to a local position: x is column times width, and y counts down from
	/// the top row. With 8 rows (_adjustY 7), height 1 and margin 0.5, index (1, 0) gives (width,
	/// 7.5).
	/// </summary>
	Vector2 TilePos(int x, int y){
		var marginHight = x%2 == 0 ? 0:TILE_MARGIN_HIGHT;
		var tilePosX = TILE_SIZE.x * (x);
		var tilePosY = (_adjustY - y) * TILE_SIZE.y;
		
		return new Vector2(tilePosX, tilePosY + marginHight);
	}

	/// <summary>
	/// Only clears the slot; EmptyBlockFill refills it. Each call reopens the combo window at full
	/// length.
	/// </summary>
	public void DestroyBlock(int x,int y){
		_comboTime = COMBO_TIME;
		blocks[x, y] = null;
	}
	
	/// <summary>
	/// Fills each empty cell with the block from the cell above, leaving that cell empty, and fills
	/// an empty top cell with a new block. Rows are scanned top to bottom, so a gap rises only one
	/// row per call. For example, a hole at row 2 is filled from row 1, row 1 is filled from row 0
	/// on the next call, and a new block appears on the third.
	/// </summary>
	public void EmptyBlockFill(){
		for(int ix=0;ix<TILE_NUM.x;ix++){
			for(int iy=0;iy<TILE_NUM.y;iy++){						
				if(blocks[ix,iy] == null){
					Block bck = null;
					if(iy == 0){
						if(CurrentDestroyBolckCnt >= DESTROY_BLOCK_COUNT){
							CurrentDestroyBolckCnt = 0;
							// Random.Range with int bounds returns 0..4, so random spawns never
							// produce the wildcard type 5.
							bck = PushNewBlock(Random.Range(0, 5), ix);
						}else{
							bck = PushNewBlock(Random.Range(0, 5), ix);
						}
					}else{
						bck = blocks[ix,iy-1];
						blocks[ix,iy-1] = null;
					}
					if(bck){
						bck.MoveToY(TilePos(ix,iy).y);
						blocks[ix,iy] = bck;
						blocks[ix,iy].SetBlockIndex(ix,iy);
					}
				}	
			}
		}
	}
	
	/// <summary>
	/// True once no block is still moving; empty cells are skipped.
	/// </summary>
	public bool BlockMoveEnd(){
		for(int ix=0;ix<TILE_NUM.x;ix++){
			for(int iy=0;iy<TILE_NUM.y;iy++){
				if(blocks[ix,iy] == null)continue;
				if(blocks[ix,iy].IsBlockMove()){
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Creates a block above the board at column x, row 0, and returns null if that cell is taken.
	/// Its type is set in rising priority: first the given type (out-of-range becomes 0), then a
	/// pending special type, then the next tutorial entry, which overrides both.
	/// </summary>
	Block PushNewBlock(int type, int x){
		if(type < 0 || type >= 6)type = 0;
		if(blocks[x, 0] != null) return null;
		
		var obj = ObjectManager.Instance.GetObjectForType("block", Vector2.zero, true);
		obj.transform.parent = blockBoard.transform;
		// The spawn height of (rows + 1) times the tile height is two tiles above the top row at
		// _adjustY times the height, so the block falls into place.
		obj.transform.localPosition = new Vector2(TilePos(x,0).x,TILE_NUM.y * TILE_SIZE.y + TILE_SIZE.y);
		
		var bck = obj.GetComponent<Block>();
		
		blocks[x, 0] = bck;
		blocks[x, 0].SetBlockType(type);		
		
		if(isSpacialBlock){
			isSpacialBlock = false;
			blocks[x, 0].SetBlockType(spaceialBlockType);
		}
		
		if(_tutoBlock != null){
			if(_tutoBlockCount < _tutoBlock.Length){
				blocks[x, 0].SetBlockType(GetTutoBlockType(_tutoBlockCount));
				_tutoBlockCount++;
			}
		}
		
		return bck;
	}
	
	private bool isSpacialBlock = false;
	private int spaceialBlockType = 0;
	/// <summary>
	/// One-shot: the next block made by PushNewBlock takes this type, and then the flag clears.
	/// </summary>
	public void SetSpacialBlockType(int type){
		spaceialBlockType = type;
		isSpacialBlock = true;
	}
	
	public bool IsBlockMove(){
		for(int ix=0;ix<TILE_NUM.x;ix++){
			for(int iy=0;iy<TILE_NUM.y;iy++){
				if(blocks[ix,iy].IsBlockMove()){
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns true if some block could start a chain of three. It counts the neighbours holding
	/// the same type or the wildcard blockAll, and two such neighbours give a chain through the
	/// block. A block of type above 5 counts as a move at once. If no block qualifies, the
	/// no-more-moves notice is shown.
	/// </summary>
	bool BlockAvailabilityCheck(){
		for(int ix=0;ix<TILE_NUM.x;ix++){
			for(int iy=0;iy<TILE_NUM.y;iy++){
				if(blocks[ix, iy] == null)break;
				int count = 0;
				
				var tempType = blocks[ix, iy].GetBlockType(); 
				if(tempType > 5){
					return true;
				}
				
				
				// Odd columns are raised by the margin, so the side neighbours differ by parity:
				// rows iy and iy+1 for an even column, and rows iy and iy-1 for an odd one.
				if(ix % 2 == 0){
					if((IdxCheck(ix, iy - 1) && blocks[ix, iy - 1].GetBlockType() == tempType) || 
					(IdxCheck(ix, iy - 1) && blocks[ix, iy - 1].GetBlockType() == blockAll)){
						count += 1;
					}
					if((IdxCheck(ix + 1, iy) && blocks[ix + 1, iy].GetBlockType() == tempType) ||
					(IdxCheck(ix + 1, iy) && blocks[ix + 1, iy].GetBlockType() == blockAll)){
						count += 1;
					}
					if((IdxCheck(ix + 1, iy + 1) && blocks[ix + 1, iy + 1].GetBlockType() == tempType) ||
					(IdxCheck(ix + 1, iy + 1) && blocks[ix + 1, iy + 1].GetBlockType() == blockAll)){
						count += 1;
					}
					if((IdxCheck(ix, iy + 1) && blocks[ix, iy + 1].GetBlockType() == tempType) ||
					(IdxCheck(ix, iy + 1) && blocks[ix, iy + 1].GetBlockType() == blockAll)){
						count += 1;
					}
					if((IdxCheck(ix - 1, iy + 1) && blocks[ix - 1, iy + 1].GetBlockType() == tempType) ||
					(IdxCheck(ix - 1, iy + 1) && blocks[ix - 1, iy + 1].GetBlockType() == blockAll)){
						count += 1;
					}
					if((IdxCheck(ix - 1, iy) && blocks[ix - 1, iy].GetBlockType() == tempType) ||
					(IdxCheck(ix - 1, iy) && blocks[ix - 1, iy].GetBlockType() == blockAll)){
						count += 1;
					}
				}else{
					if((IdxCheck(ix, iy - 1) && blocks[ix, iy - 1].GetBlockType() == tempType) ||
					(IdxCheck(ix, iy - 1) && blocks[ix, iy - 1].GetBlockType() == blockAll)){
						count += 1;
					}
					if((IdxCheck(ix + 1, iy - 1) && blocks[ix + 1, iy - 1].GetBlockType() == tempType) ||
					(IdxCheck(ix + 1, iy - 1) && blocks[ix + 1, iy - 1].GetBlockType() == blockAll)){
						count += 1;
					}
					if((IdxCheck(ix + 1, iy) && blocks[ix + 1, iy].GetBlockType() == tempType) ||
					(IdxCheck(ix + 1, iy) && blocks[ix + 1, iy].GetBlockType() == blockAll)){
						count += 1;
					}
					if((IdxCheck(ix, iy + 1) && blocks[ix, iy + 1].GetBlockType() == tempType) ||
					(IdxCheck(ix, iy + 1) && blocks[ix, iy + 1].GetBlockType() == blockAll)){
						count += 1;
					}
					if((IdxCheck(ix - 1, iy) && blocks[ix - 1, iy].GetBlockType() == tempType) ||
					(IdxCheck(ix - 1, iy) && blocks[ix - 1, iy].GetBlockType() == blockAll)){
						count += 1;
					}
					if((IdxCheck(ix - 1, iy - 1) && blocks[ix - 1, iy - 1].GetBlockType() == tempType) ||
					(IdxCheck(ix - 1, iy - 1) && blocks[ix - 1, iy - 1].GetBlockType() == blockAll)){
						count += 1;
					}
				}
				
				if(count >= 2){
					return true;
				}
			}
		}
		
		noMoreMoves.SetActive(true);
		return false;
	}
	
	/// <summary>
	/// True only for an in-bounds cell that holds a block, so neighbour checks skip edges and gaps.
	/// </summary>
	bool IdxCheck(int x, int y){
		if(x >= 0 && x < TILE_NUM.x && y >= 0 && y < TILE_NUM.y){
			if(blocks[x, y] == null){
				return false;
			}else{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Takes the pressed block's index, which is expected to be the last entry of matchBlock.
	/// Clears both flags, so a no-move check and a tile reset follow. From the second chained block
	/// on, it adds a dot at the tile and a line from the previous block. At exactly two blocks it
	/// also dots the first one, and from three on the tile shows a star.
	/// </summary>
	public void BlockPress(Vector2 index){
		_threeBlockCheck = false;
		_tileReset = false;
		
		var bgClass = blockBg[(int)index.x, _adjustY - (int)index.y].GetComponent<BlockBg>();
		bgClass.anim.SetInteger("state", 2);
		
		if(matchBlock.Count == 2){
			var dot = EffectManager.Instance.GetEffectForType("Dot", matchBlock[0].GetBlockPosition(), true);
			dotList.Add(dot);
		}
		
		if(matchBlock.Count >= 3){
			bgClass.ShowStar(true);
		}
		
		if(matchBlock.Count > 1){
			var dot = EffectManager.Instance.GetEffectForType("Dot", bgClass.GetBlockPosition(), true);
			dotList.Add(dot);
		}

		if(matchBlock.Count > 1){
			var line = EffectManager.Instance.GetEffectForType("Line", Vector3.zero, true);
			LineRenderer lineRenderer = line.GetComponent<LineRenderer>();
			lineRenderer.SetVertexCount(2);
			lineRenderer.SetPosition(0, matchBlock[matchBlock.Count-2].GetBlockPosition());
			lineRenderer.SetPosition(1, bgClass.GetBlockPosition());
			linList.Add(line);
		}
	}
	
	/// <summary>
	/// Returns every line and dot effect to the pool and resets this tile. The first release after
	/// a press also resets all tiles and blocks to idle.
	/// </summary>
	public void BlockRelease(Vector2 index){
		var bgClass = blockBg[(int)index.x, _adjustY - (int)index.y].GetComponent<BlockBg>();
		
		if(linList.Count > 0){
			for(int i=0;i<linList.Count;i++){
				EffectManager.Instance.PoolEffect(linList[i]);
			}
			linList.Clear();
		}
		
		if(dotList.Count > 0){
			for(int i=0;i<dotList.Count;i++){
				EffectManager.Instance.PoolEffect(dotList[i]);
			}
			dotList.Clear();
		}
		
		bgClass.anim.SetInteger("state", 1);
		bgClass.ShowStar(false);
		
		if(!_tileReset){
			_tileReset = true;
			BlockTileReset();
		}
	}
	
	/// <summary>
	/// Returns tiles, chain lists and effects to their starting state; blocks themselves are left
	/// as they are.
	/// </summary>
	public void ReGameBlockReset(){
		for(int ix=0;ix<TILE_NUM.x;ix++){
			for(int iy=0;iy<TILE_NUM.y;iy++){
				blockBg[ix, iy].GetComponent<BlockBg>().anim.SetInteger("state", 1);
				blockBg[ix, iy].GetComponent<BlockBg>().ShowStar(false);
			}
		}
		
		if(matchBlock.Count > 0)matchBlock.Clear();
		if(skillBlock.Count > 0)skillBlock.Clear();
		if(feverBlock.Count > 0)feverBlock.Clear();
		
		if(linList.Count > 0){
			for(int i=0;i<linList.Count;i++){
				EffectManager.Instance.PoolEffect(linList[i]);
			}
			linList.Clear();
		}
		
		if(dotList.Count > 0){
			for(int i=0;i<dotList.Count;i++){
				EffectManager.Instance.PoolEffect(dotList[i]);
			}
			dotList.Clear();
		}
	}
	
	/// <summary>
	/// Does nothing during ANIMATION. When no move is left, every block's GameObject goes back to
	/// the object pool.
	/// </summary>
	public void Checking(){
		if(GameManager.Instance.gameState == GameManager.GameState.ANIMATION)return;
		
		if(!BlockAvailabilityCheck()){			
			for(int ix=0;ix<TILE_NUM.x;ix++){
				for(int iy=0;iy<TILE_NUM.y;iy++){
					ObjectManager.Instance.PoolObject(blocks[ix, iy].gameObject);
				}
			}
		}
	}
	
	private void BlockTileReset(){
		for(int ix=0;ix<TILE_NUM.x;ix++){
			for(int iy=0;iy<TILE_NUM.y;iy++){
				if(blocks[ix, iy] != null){
					blocks[ix, iy].anim.SetInteger("state", (int)BlockAnimation.IDLE);
				}
				blockBg[ix, iy].GetComponent<BlockBg>().anim.SetInteger("state", 1);
			}
		}
	}
	
	/// <summary>
	/// True if curIndex is one of the six hex neighbours of the last chained block, and false on an
	/// empty chain. The parity of curIndex picks the offsets. For a sideways step the previous
	/// block has the other parity, so these are the same neighbours BlockAvailabilityCheck uses.
	/// </summary>
	public bool CheckNearBlock(Vector2 curIndex){
		
		if(Instance.matchBlock.Count != 0){
			Block prevBlock = Instance.matchBlock[Instance.matchBlock.Count-1];
			
			Vector2 prevIndex = prevBlock.GetBlockIndex();
			
			if(curIndex.x % 2 == 0){
				if(curIndex == new Vector2(prevIndex.x + 0, prevIndex.y - 1) ||
				curIndex == new Vector2(prevIndex.x + 1, prevIndex.y - 1) ||
				curIndex == new Vector2(prevIndex.x + 1, prevIndex.y + 0) ||
				curIndex == new Vector2(prevIndex.x + 0, prevIndex.y + 1) ||
				curIndex == new Vector2(prevIndex.x - 1, prevIndex.y + 0) ||
				curIndex == new Vector2(prevIndex.x - 1, prevIndex.y - 1)
				){
					return true;
				}
			}else{
				if(curIndex == new Vector2(prevIndex.x + 0, prevIndex.y - 1) ||
				curIndex == new Vector2(prevIndex.x + 1, prevIndex.y + 0) ||
				curIndex == new Vector2(prevIndex.x + 1, prevIndex.y + 1) ||
				curIndex == new Vector2(prevIndex.x + 0, prevIndex.y + 1) ||
				curIndex == new Vector2(prevIndex.x - 1, prevIndex.y + 1) ||
				curIndex == new Vector2(prevIndex.x - 1, prevIndex.y + 0)
				){
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Always accepts a wildcard (type 5). Otherwise it accepts the type if any chained block has
	/// it, or if every chained block is a wildcard, which includes an empty chain. For example, a
	/// chain of 5,5 accepts type 2, while a chain of 5,1 accepts 1 but not 2.
	/// </summary>
	public bool CheckBlockType(int type){
		if(type == 5)return true;
		int cnt = 0;
		for(int i=0;i<Instance.matchBlock.Count;i++){
			Block bckTemp = Instance.matchBlock[i];
			if(bckTemp.GetBlockType() == 5){
				cnt++;
			}
			if(bckTemp.GetBlockType() == type){
				return true;
			}
		}
		if(cnt == Instance.matchBlock.Count){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True when curIndex is not yet in the chain, so a block cannot be chained twice.
	/// </summary>
	public bool CheckBlockList(Vector2 curIndex){
		for(int i=0;i<Instance.matchBlock.Count;i++){
			Block bckTemp = Instance.matchBlock[i];
			if(bckTemp.GetBlockIndex() == curIndex){
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// scoreComboCnt rises by at most one per call toward comboCnt: with comboCnt 4 and
	/// scoreComboCnt 2, it becomes 3.
	/// </summary>
	public void ComboCount(){
		comboObj.GetComponent<UIComboCount>().ComboEffect(comboCnt);
		if(comboCnt > scoreComboCnt)scoreComboCnt++;
	}

	/// <summary>
	/// Selects the tutorial sequence for stages 0, 1, 4 and 9; any other stage gets null, so
	/// PushNewBlock keeps random types.
	/// </summary>
	private void CustomBlockSet(int stage){
		int[] tuto_0 = new int[]{0,4,0,4,0,4,0,4,0,4,0,4,0,3,0,4,1,0,1,0,1,4,1,0,0,2,2,1,2,2,0,1,1,3,1,2,1,3,4,1,4,0,4,0,4,3,0,4,3,1,2,1,0,1,7};
		int[] tuto_1 = new int[]{4,4,1,3,1,2,2,3,3,0,0,2,4,4,3,0,3,4,2,0,2,3,2,1,2,3,2,4,2,1,4,0,1,3,2,2,2,3,2,1,2,0,0,4,3,1,0,0,9};
		int[] tuto_4 = new int[]{0,4,4,4,0,1,1,1,3,4,0,4,2,1,0,1,3,0,4,0,2,4,1,0,0,2,3,1,0,3,4,1,2,0,2,1,3,0,3,1,2,2,2,0,3,3,3,0};
		int[] tuto_9 = new int[]{0,4,4,3,3,1,3,0,4,3,3,1,1,1,3,0,3,1,1,2,2,1,3,0,1,1,2,2,2,1,3,0,3,3,1,1,2,1,3,0,0,0,3,3,1,1,3,0};
		
		switch(stage){
			case 0 :
				_tutoBlock = tuto_0;
				break;
			case 1 :
				_tutoBlock = tuto_1;
				break;
			case 4 :
				_tutoBlock = tuto_4;
				break;
			case 9 :
				_tutoBlock = tuto_9;
				break;
			default :
				_tutoBlock = null;
				break;
		}
	}
	
	
	/// <summary>
	/// No bounds check here; PushNewBlock compares the counter with the array length first.
	/// </summary>
	private int GetTutoBlockType(int cnt){
		return _tutoBlock[cnt];
	}
}
