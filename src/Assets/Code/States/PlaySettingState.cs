/*
 * Game-settings state: it loads GameSetScene and, on each StateUpdate, reads ButtonInit.switchFlag
 * to go back to the menu or to start a game.
 */
using UnityEngine;
using Assets.Code.Interfaces;
using UnityEngine.SceneManagement;

namespace Assets.Code.States
{    
    public class PlaySettingState : IStateBase 
    {
        StateManager manager;            
        public PlaySettingState(StateManager managerRef)
        {
            manager = managerRef;
            SceneManager.LoadScene("GameSetScene");
        }            
        
        public void StateUpdate()
        {
            // Flag 4 returns to BeginState and flag 5 starts PlayState. The flag is reset first,
            // and other values are ignored.
            switch(ButtonInit.switchFlag)
            {
                case 4:
                    ButtonInit.switchFlag = 0;
                    manager.SwitchState(new BeginState(manager));
                    break;
                case 5:
                    ButtonInit.switchFlag = 0;
                    manager.SwitchState(new PlayState(manager));
                    break;
            }                   
        }

        public void ShowIt()
        {
         
        }

    }
}
