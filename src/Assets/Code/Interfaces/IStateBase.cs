namespace Assets.Code.Interfaces
{
    /// <summary>
    /// One screen of the game; StateManager calls StateUpdate every frame and ShowIt from OnGUI.
    /// </summary>
    public interface IStateBase
    {
        void StateUpdate();
        void ShowIt();
    }
}
