/*
 * Running-game state: it loads the Random scene, and each StateUpdate checks the menu flag and the
 * end-of-game flag to decide the next state.
 */
using UnityEngine;
using Assets.Code.Interfaces;
using UnityEngine.SceneManagement;

namespace Assets.Code.States {    
    public class PlayState : IStateBase 
    {
        StateManager manager;            
        public PlayState(StateManager managerRef)
        {
            manager = managerRef;
            Debug.Log("Constructing PlayState");
            SceneManager.LoadScene("Random");
        }            
        
        public void StateUpdate()
        {
            // Clearing switchFlag before switching keeps the check for 3 below from firing in the
            // same call after a 4.
            if(ButtonInit.switchFlag == 4)
            {
                ButtonInit.switchFlag = 0;
                manager.SwitchState(new BeginState(manager));
            }     

            if(ButtonInit.switchFlag == 3)
            {
                ButtonInit.switchFlag = 0;
                manager.SwitchState(new PlaySettingState(manager));
            }

            // This state reads FlagManager.finitoTutto but does not clear it. While it is true,
            // the state moves to EndGameState.
            if(FlagManager.finitoTutto == true)
            {
                manager.SwitchState(new EndGameState(manager));
            }

        }
        public void ShowIt()
        {
         
        }

    }
}
