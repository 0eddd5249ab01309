namespace OneLine
{
    public enum DialogShow
    {
        /// <summary>
        /// Same five members, in the same order, as the other games' DialogShow lists.
        /// </summary>
        DONT_SHOW_IF_OTHERS_SHOWING, REPLACE_CURRENT, STACK, SHOW_PREVIOUS , OVER_CURRENT
    }
    
    /**
    Dialogs that can be shown on screen
    */
    public enum DialogType
    {
        /// <summary>
        /// Values follow listed order: Win is 6 and RateGame is 7.
        /// </summary>
        QuitGame , Pause , Settings , YesNo , Ok , Shop , Win , RateGame
    }
}
