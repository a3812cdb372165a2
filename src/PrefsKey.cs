/// <summary>
/// PlayerPrefs keys: each member's name is the saved key.
/// </summary>
public enum PrefsKey
{
    ActionLevel,
    Coin,
    CutUpVideoDateTime,
    CutUpVideoGetID,
    FirstGoldBuffDateTime,
    GameTimes,
    GetBoxTimes,
    HeartNum,
    HighDistance,
    HighScore,
    IsGdpr,
    IsNoAds,
    LetterReward,
    LoginData,
    MobelShake,
    Music,
    NoAdsRewardData,
    OffLineBoxDateTime,
    Sound,
    loginDays,
}
