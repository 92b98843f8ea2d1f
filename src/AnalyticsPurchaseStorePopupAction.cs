/// <summary>
/// Two actions for a purchase store popup: Open and Close.
/// </summary>
public enum AnalyticsPurchaseStorePopupAction
{
    Open,
    Close
}
