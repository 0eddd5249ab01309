/// <summary>
/// Shared enums for input, promotion, game modes, rewards, piece shapes, block fill modes, menus
/// and colors, plus a static class of store-link and platform constants.
/// </summary>
public enum InputMethod { KeyboardInput, MouseInput, TouchInput, ButtonInput }

public enum PromoteType { QuitGame, Interstitial }

//      <=      Enums used in ColorLines   =>
public enum GameMode { classic, plus, bomb, hexa, timer }
public enum RewardType { None, RemoveAds, Currency }
public enum ShapeType { I, T, O, L, J, S, Z }
public enum UpcomingBlockFillMode { AddNewOnAllEmpty, AddNewOnAnyUse }
public enum Menus { MAIN, INGAME, GAMEOVER, PAUSE }

public enum BlockColorName
{
    RED, GREEN, BLUE, PURPLE, YELLOW, ORANGE, BROWN
}

public enum ColorTheme { PASTEL, GRAM }

//      <=      Private constants   =>
public static class Constants
{
    public const string PlayStoreURL = "";
    public const string AmazonStoreURL = "";
    public const string AppStoreURL = "";
    /// <summary>
    /// Because it is const, isAmazon is compiled into every place that reads it, so changing it
    /// requires rebuilding that code.
    /// </summary>
    public const bool isAmazon = false;
}
