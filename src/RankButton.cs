/*
 * Forwards a click on a rank tab to LobbyManager, calling the user-rank or challenge-rank setup
 * selected by rankBtnType in the Inspector.
 */
using UnityEngine;

public class RankButton : MonoBehaviour
{
    public enum RankBtnType
    {
        UserRank,
        ChallengeRank
    }
    
    public RankBtnType rankBtnType = RankBtnType.UserRank;

    void OnClick()
    {
        switch(rankBtnType)
        {
            case RankBtnType.UserRank:
                LobbyManager.Instance.UserRankSetting();
                break;

            case RankBtnType.ChallengeRank:
                LobbyManager.Instance.ChallengeRankSetting();
                break;
        }
    }
}
