using UnityEngine;

/// <summary>
/// Ad placement names, passed as-is to adRequest, adAvailable and displayAd and used as analytics
/// event names.
/// </summary>
public class Adsit
{
    /// <summary>
    /// 关卡结束视频
    /// </summary>
    public const string GameEnd = "GameEnd";

    /// <summary>
    /// 底部Banner广告
    /// </summary>
    public const string Banner = "Banner";

    /// <summary>
    /// 跳过关卡
    /// </summary>
    public const string SkipLevel = "SkipLevel";
    /// <summary>
    /// 复活
    /// </summary>
    public const string Revive = "Revive";
    /// <summary>
    /// 礼包
    /// </summary>
    public const string Gift = "Gift";
    /// <summary>
    /// 对话获得礼券
    /// </summary>
    public const string Letter = "Letter";
    /// <summary>
    /// Buff
    /// </summary>
    public const string Buff = "Buff";
    /// <summary>
    /// 黄金模式
    /// </summary>
    public const string GoldenMode = "GoldenMode";
    /// <summary>
    /// 抽奖
    /// </summary>
    public const string Lottery = "Lottery";
    public const string Plant = "Plant";
}
/// <summary>
/// Shape of the JSON from onAdAvailable. Field names must match the JSON keys for JsonUtility, and
/// adReqTime is compared against Singleton's bannerTimer.
/// </summary>
public class AdsitData
{
    public string adSite;
    public long adReqTime;
}
