/*
 * Every frame while LobbyEvent.pickCard is 0, puts the covers of the first three pick buttons back
 * at rest, undoing any earlier pick slide.
 */
using UnityEngine;


public class PickList : MonoBehaviour
{
    private LobbyEvent _lobbyEvent;

    public PickCharInfo[] pickChar;

    void Awake()
    {
        _lobbyEvent = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();
    }

    void Update()
    {
        if (_lobbyEvent.pickCard == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                pickChar[i].CoverReset();
            }
        }
    }
}
