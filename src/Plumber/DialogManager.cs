namespace Plumber
{
    public enum DialogShow
    {
        /// <summary>
        /// Members and numbering are identical to OneLine's DialogShow.
        /// </summary>
        DONT_SHOW_IF_OTHERS_SHOWING, REPLACE_CURRENT, STACK, SHOW_PREVIOUS , OVER_CURRENT
    }
    
    /**
    Types of dialogs that can be shown
    */
    public enum DialogType
    {
        /// <summary>
        /// Matches OneLine's DialogType member for member, values included.
        /// </summary>
        QuitGame, Pause, Settings, YesNo, Ok , Shop , Win , RateGame
    }
}
