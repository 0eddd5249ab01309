namespace Hexa_Puzzle
{
    /// <summary>
    /// Same five members in the same order as the DialogShow lists of the other games.
    /// </summary>
    public enum DialogShow
    {
        DONT_SHOW_IF_OTHERS_SHOWING, REPLACE_CURRENT, STACK, SHOW_PREVIOUS , OVER_CURRENT
    }

    /**
     Types of dialogs that can be shown on screen
     */
    public enum DialogType
    {
        /// <summary>
        /// Values follow listed order, from QuitGame = 0 up to LevelGift = 10.
        /// </summary>
        QuitGame, Pause, Settings, YesNo, Ok, Shop, InviteFriends, PromoteQuit, Complete ,DailyGift , LevelGift
    }
}
