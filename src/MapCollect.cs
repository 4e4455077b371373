using UnityEngine;

public class MapCollect : MonoBehaviour {

  /// <summary>
  /// Stage objects listed in order for the stage map.
  /// </summary>
  public GameObject[] stage;
  //무한모드는 2씬씩 구분함으로써, 4개 스테이지
  //내부 구조상 0,2,4,6 0 , 나머지 1로 체크해야한다.
  public GameObject[] infinitiStage;
}
