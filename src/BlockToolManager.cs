/*
 * Builds an 8 by 6 staggered grid of CustomBlock tiles and lets the user save or reset their
 * types. Awake fixes the sizes that Start uses to allocate the array and place tiles. In Update, a
 * left click hitting this object's own collider writes every tile's type to a comma-separated text
 * file, and a middle click sets every tile to type 0.
 */
using UnityEngine;
using System.IO;

public class BlockToolManager : MonoBehaviour
{
	//タイル情報
	//タイル数
	public Vector2 TILE_NUM;
	//タイルのサイズ
	public Vector2 TILE_SIZE;
	//一段ずらすときの高さ
	public float TILE_MARGIN_HIGHT;
	
	private int _adjustY;

	public GameObject blockPrefab;
	public GameObject board;
	public GameObject blockBoard;

	public CustomBlock[,] block;

	// Use this for initialization
	void Awake () 
	{
		TILE_NUM = new Vector2 (8, 6);
		TILE_SIZE = new Vector2 (0.55f, 0.635f);
		TILE_MARGIN_HIGHT = 0.325f;
	}

	void Start () 
	{
		block = new CustomBlock[(int)TILE_NUM.x, (int)TILE_NUM.y];

		// Moving left by half the grid width centers the columns on x = 0: (8 - 1) * 0.55 * -0.5 =
		// -1.925, so column 0 sits at -1.925 and column 7 at +1.925.
		board.transform.position = new Vector2 ((TILE_NUM.x - 1) * TILE_SIZE.x * -0.5f, -2);
		blockBoard.transform.position = new Vector2 ((TILE_NUM.x - 1) * TILE_SIZE.x * -0.5f, -2);

		for (int i = 0; i < TILE_NUM.x; i++)
		{
			for(int j = 0; j < TILE_NUM.y; j++)
			{
				// Odd columns are raised by 0.325, which gives the staggered rows; even columns
				// get 0.
				float tileYMargin = i % 2 * TILE_MARGIN_HIGHT;

				//ブロック生成
				GameObject tile = Instantiate (blockPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				block [i, j] = tile.GetComponent<CustomBlock> ();

				block[i, j].transform.parent = board.transform;
				block[i, j].transform.localPosition = new Vector2((i * TILE_SIZE.x),(j * TILE_SIZE.y + tileYMargin));
				// Stored as (row, column), the reverse of the [column, row] array index.
				block[i, j].currentIndex = new Vector2(j, i);
			}
		}
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if (Physics.Raycast(ray, out hit, Mathf.Infinity))
			{
				if (hit.transform.gameObject == gameObject)
				{
					GetBlocksType();
				}
			}
		}

		if(Input.GetMouseButtonDown(2))
		{
			SetBlocksType();
		}
	}

	void SetBlocksType()
	{
		for (int i = 0; i < TILE_NUM.y; i ++) 
		{
			for (int j = 0; j < TILE_NUM.x; j ++) 
			{
				block[j, i].SetBlockType(0);
			}
		}
	}

	void GetBlocksType()
	{
		// Filled row by row with x varying fastest, so tile [3, 1] goes to slot 1 * 8 + 3 = 11; 48
		// slots match the 8 by 6 grid.
		string[] array = new string[48];
		int index = 0;
		for (int i = 0; i < TILE_NUM.y; i ++) 
		{
			for (int j = 0; j < TILE_NUM.x; j ++) 
			{
				array[index] = block[j, i].GetBlockType().ToString();
				index++;
			}
		}

		Write(array, "block.txt");	
	}
	
	public void Write(string[] logDetail, string fileName)
	{
		string filePath  = pathforDocumentFile(fileName);
		if(File.Exists(filePath))
		{
			File.Delete(filePath);                      // 既にファイルが存在したら消す
		}
		
		FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);    // なかったら新たにファイルを作る        
		StreamWriter streamWriter = new StreamWriter(fileStream);                                    // 開く
		
		// All values go out as one comma-joined line.
		string splitLine = string.Join(",", logDetail);  
		streamWriter.WriteLine (splitLine);                                                      // 書き込む
		streamWriter.Close();                                                                        // 閉じる
		fileStream.Close();
		
		Debug.Log ("Create Block list");
		
	}
	
	public static string pathforDocumentFile(string fileName)
	{
		string path = Application.dataPath;
		// Drops the last path segment, so a data path ending in /Project/Assets yields
		// /Project/block.txt.
		path = path.Substring(0, path.LastIndexOf('/'));
		//OSXエディター上で確認できるようプロジェクトファイルと同じディレクトリを返す
		return string.Format("{0}/{1}", path, fileName);
	}
}
