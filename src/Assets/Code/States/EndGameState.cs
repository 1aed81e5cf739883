/*
 * End-of-game state: it loads EndGameScene on construction, then polls ButtonInit.switchFlag to
 * return to the main menu or to the game settings.
 */
using UnityEngine;
using Assets.Code.Interfaces;
using UnityEngine.SceneManagement;

namespace Assets.Code.States {    
    public class EndGameState : IStateBase 
    {
        StateManager manager;            
        public EndGameState(StateManager managerRef)
        {
            manager = managerRef;
            Debug.Log("Constructing EndGameState");
            SceneManager.LoadScene("EndGameScene");
        }            
        
        public void StateUpdate()
        {
            // Flag 4 goes to the menu and flag 3 to the settings. Because the flag is cleared
            // before switching, the second check cannot also fire in the same call.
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
        }
        public void ShowIt()
        {
         
        }

    }
}
