/// <summary>
/// Events sent through EventMgr.
/// </summary>
public enum EventName
{
    None = 0,
    UpdateCoin,
    UpdateLanguage,
    UpdateOil,
    MusicUpdate,
    NoAds,
    CoinUp,
    BuildUp,
    Up,
    Down,
    Left,
    Right,
    AdMoiveEnd,
    AdRequestCallBack,
    AdClick,
    AdClose,
    AdImpressed,
}
