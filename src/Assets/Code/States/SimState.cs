/*
 * Simulation state: it loads the Ground scene and leaves only when ButtonInit.switchFlag becomes
 * 4, which returns to BeginState.
 */
using UnityEngine;
using Assets.Code.Interfaces;
using UnityEngine.SceneManagement;

namespace Assets.Code.States {    
    public class SimState : IStateBase 
    {
        StateManager manager;            
        public SimState(StateManager managerRef)
        {
            manager = managerRef;
            Debug.Log("Constructing SimState");
            SceneManager.LoadScene("Ground");
        }            
        
        public void StateUpdate()
        {
            // Other flag values, including 0, keep this state. The flag is cleared before
            // switching.
            if(ButtonInit.switchFlag == 4)
            {
                ButtonInit.switchFlag = 0;
                manager.SwitchState(new BeginState(manager));
            }     
        }

        public void ShowIt()
        {
         
        }

    }
}
