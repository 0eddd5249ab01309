namespace Klotski
{
    public enum DialogShow
    {
        DONT_SHOW_IF_OTHERS_SHOWING, REPLACE_CURRENT, STACK, SHOW_PREVIOUS, OVER_CURRENT
    }

    /**
     Types of dialogs that can be shown on screen
     */
    public enum DialogType
    {
        /// <summary>
        /// EndGame sits at 3, so YesNo to PromoteQuit are one higher than in Hexa_Puzzle.
        /// </summary>
        QuitGame, Pause, Settings, EndGame, YesNo, Ok, Shop, InviteFriends, PromoteQuit
    }
}
