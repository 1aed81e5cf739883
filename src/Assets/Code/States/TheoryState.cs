/*
 * Theory-slides state: it loads TheoryScenePas and, unlike the other states, polls
 * TheoryCamera.switcher, which the buttons handled by that scene's TheoryCamera set.
 */
using UnityEngine;
using Assets.Code.Interfaces;
using UnityEngine.SceneManagement;

namespace Assets.Code.States
{
    public class TheoryState : IStateBase
    {
        StateManager manager;            
        public TheoryState(StateManager managerRef)
        {
            manager = managerRef;
            Debug.Log("Constructing TheoryState");
            SceneManager.LoadScene("TheoryScenePas");
        }            
        
        public void StateUpdate()
        {
            // Value 1 goes to the simulation, 2 to the game settings and 3 to the main menu,
            // matching SimSelected, PlaySelected and HomeSelected. The switcher is reset to 0
            // first, so a later TheoryState does not switch on the same value.
            switch(TheoryCamera.switcher)
                {
                    case 1:
                            TheoryCamera.switcher=0;
                            manager.SwitchState(new SimState(manager));
                            break;
                    case 2:
                            TheoryCamera.switcher=0;
                            manager.SwitchState(new PlaySettingState(manager));
                            break;
                    case 3:
                            TheoryCamera.switcher=0;
                            manager.SwitchState(new BeginState(manager));
                            break;
                }            
        }

        public void ShowIt()
        {
        
        }
    }
}
