/*
 * Resets each of the CHAR_COUNT player info cards to normal: collider enabled, its cardchange and
 * pocus children hidden.
 */
using UnityEngine;

public class MainPanel : MonoBehaviour {

  public GameObject[] playerInfo;

  public void DisableChangeBtn()
  {
    for (int i = 0;i < DataManager.CHAR_COUNT;i++)
    {
      playerInfo[i].GetComponent<BoxCollider>().enabled = true;
      playerInfo[i].transform.FindChild("cardchange").gameObject.SetActive(false);
      playerInfo[i].transform.FindChild("cardInfo").FindChild("pocus").gameObject.SetActive(false);
    }
  }

}
