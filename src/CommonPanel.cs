/*
 * Each frame, hides the back button while the lobby is in the World state, and shows it otherwise.
 */
using UnityEngine;

public class CommonPanel : MonoBehaviour
{
    public GameObject backBtn;

    private void Update()
    {
        if (LobbyManager.Instance.LobbyState == LobbyState.World)
        {
            backBtn.SetActive(false);
        }
        else
        {
            backBtn.SetActive(true);
        }
    }
}
