using UnityEngine;

/// <summary>
/// Attaching this script to a camera lets you easily create a mini-map or a mirror, or make something nobody else can see.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// ビューポート対象カメラの指定対応
	/// </summary>
	public Camera sourceCamera;
	/// <summary>
	/// 表示エリア左上の設定
	/// </summary>
	public Transform topLeft;
	/// <summary>
	/// 表示エリア右下の設定
	/// </summary>
	public Transform bottomRight;
	/// <summary>
	/// Size of the orthographic mode when the camera matches the top left corner of the specified transform.
	/// 表示倍率を調整する際にオススメ倍率から調整する場合にこちら。
	/// </summary>
	public float fullSize = 1f;

	private Camera mCam;

	void Start ()
	{
		//ビューポート用のカメラを取得
		mCam = camera;
		//指定なしの場合はメインカメラを取得
		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}
	
	/// <summary>
	/// Runs after Update so the corner transforms have already moved this frame.
	/// </summary>
	void LateUpdate ()
	{
		// If either corner is unset, the camera keeps its previous rect and size.
		if (topLeft != null && bottomRight != null)
		{
			//左上・右下の座標取得
			Vector3 c0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			// Screen pixels become a 0-1 rect with the origin at bottom-left. On a 1000x800 screen
			// with corners at (100,600) and (500,200), the rect is (0.1, 0.25, 0.4, 0.5) and the
			// size is fullSize * 0.5.
			Vector3 c1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			//ビューポート領域の算出
			Rect rect = new Rect(c0.x / Screen.width, c1.y / Screen.height, (c1.x - c0.x) / Screen.width, (c0.y - c1.y) / Screen.height);

			//表示高さの取得
			float val = fullSize * rect.height;
			
			//ビューポート領域
			if (rect != mCam.rect) mCam.rect = rect;
			//表示サイズ調整
			if (mCam.orthographicSize != val) mCam.orthographicSize = val;
		}
	}
}
