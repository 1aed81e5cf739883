using UnityEngine;
using Assets.Code.Interfaces;
using Assets.Code.States;

/// <summary>
/// Runs the active state; it survives scene loads, so the states can switch scenes under it.
/// </summary>
public class StateManager : MonoBehaviour
{
    IStateBase activeState;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        activeState = new BeginState(this);
    }

    void Update()
    {
        if (activeState != null)
        {
            activeState.StateUpdate();
        }
    }

    void OnGUI()
    {
        if (activeState != null)
        {
            activeState.ShowIt();
        }
    }

    public void SwitchState(IStateBase newState)
    {
        activeState = newState;
    }
}
