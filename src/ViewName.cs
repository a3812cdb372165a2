/// <summary>
/// Views that UIManager shows.
/// </summary>
public enum ViewName
{
    /// <summary>
    /// The members after None count up by one from 1, so Main is 1 and RabbitGuide is 20.
    /// </summary>
    None = 0,
    Main,
    GamePlay,
    Guide,
    Result,
    ResultFail,
    LotteryResult,
    LotteryFours,
    Upgrade,
    PlantPumpkin,
    RewardBox,
    RewardLetter,
    RewardLevel,
    BuffVideo,
    Language,
    RateUs,
    buyAd,
    Gdpr,
    GM,
    DogGuide,
    RabbitGuide,
}
