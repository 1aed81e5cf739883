/*
 * Main-menu state: the constructor loads SampleScene, and StateUpdate polls ButtonInit.switchFlag
 * on each call to pick the next state, which receives the same StateManager.
 */
using UnityEngine;
using Assets.Code.Interfaces;
using UnityEngine.SceneManagement;

namespace Assets.Code.States
{
    public class BeginState : IStateBase
    {
        StateManager manager;

        public BeginState(StateManager managerRef)
        {
            manager = managerRef;
            Debug.Log("Constructing BeginState");
            SceneManager.LoadScene("SampleScene");
        }

        public void StateUpdate()
        {
            // Values 1, 2 and 3 lead to the theory, simulation and game-setting states. The flag
            // is reset to 0 before switching, so the new state does not act on the same click. Any
            // other value keeps this state.
            switch(ButtonInit.switchFlag)
            {
                case 1:
                ButtonInit.switchFlag = 0;
                    manager.SwitchState(new TheoryState(manager));
                    break;
               case 2:
                    ButtonInit.switchFlag = 0;
                    manager.SwitchState(new SimState(manager));
                    break;
                case 3:
                    ButtonInit.switchFlag = 0;
                    manager.SwitchState(new PlaySettingState(manager));
                    break;
            }                   
        }
            
        public void ShowIt()
        {
          
        }
    }       
}
