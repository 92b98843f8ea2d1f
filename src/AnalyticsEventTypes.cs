/// <summary>
/// String names under which analytics events are reported; event classes such as the tutorial-end
/// and GDPR events return one of these from EventName. Several constants differ from their string
/// value, for example TutorialFinished is sent as Tutorial_End and InApp as InApp_Purchase, so
/// searching reported data needs the string, not the constant name.
/// </summary>
public class AnalyticsEventTypes
{
    public const string SessionNumber = "SessionNumber";
    public const string LevelUp = "Level_Up";
    public const string Notification = "Notification_Clicked";
    public const string AdShown = "Ad_Shown";
    public const string AdClicked = "Ad_Clicked";
    public const string RVShown = "RV_Shown";
    public const string PopupOpened = "Popup_Opened";
    public const string PopupClosed = "Popup_Closed";
    public const string InApp = "InApp_Purchase";
    public const string RVCompleted = "RV_Completed";
    public const string PlayerAttribution = "Player_Attribution";
    public const string EnergyUpdate = "Energy_Update";
    public const string MapUnlocked = "Map_Unlocked";
    public const string TilePlayed = "Tile_Played";
    public const string TileStarted = "Tile_Started";
    public const string TutorialFinished = "Tutorial_End";
    public const string StoreOpen = "Store_Open";
    public const string StoreClosed = "Store_Closed";
    public const string AcceptGDPR = "GDPR";
}
