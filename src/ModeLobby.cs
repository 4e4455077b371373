/*
 * Loads the mode panel fresh on every Enter and destroys it on Leave; Init and Update do nothing.
 */
using UnityEngine;

public class ModeLobby : LobbyBase
{
    private GameObject _modePanel;

    //Initializing
    public override void Init()
    {

    }

    public override void Enter()
    {
        _modePanel = LoadPanel("ModePanel");
    }

    public override void Leave()
    {
        DestroyPanel(_modePanel);
    }

    public override void Update()
    {

    }
}
