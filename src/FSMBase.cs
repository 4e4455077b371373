/*
 * Runs a coroutine state machine. FSMMain starts the method named after the current
 * CharacterState, and SetState switches state and mirrors it to the animator.
 */
using UnityEngine;
using System.Collections;

public class FSMBase : MonoBehaviour
{
    protected CharacterState _state;
    protected Animator _a;

    protected bool _isNewState;

    protected virtual void Awake()
    {
        _a = transform.FindChild("PlayerChar").GetComponent<Animator>();
    }

    protected virtual void OnEnable()
    {
        StartCoroutine(FSMMain());

         SetState(CharacterState.Idle);
    }


    protected IEnumerator FSMMain()
    {
        while (true)
        {
            _isNewState = false;
            // Each state needs an identically named method. Clearing _isNewState first lets that
            // method exit after the next SetState.
            yield return StartCoroutine(_state.ToString());
        }
    }

    protected void SetState(CharacterState newState)
    {
        _isNewState = true;
        _state = newState;
        _a.SetInteger("state", (int)newState);
    }

    protected virtual IEnumerator Idle()
    {
        yield return null;
    }
}
