/*
 * Shared game constants, Unity tag names, and two plain date records that GameDataMgr serializes
 * with JsonUtility: TimeData for whole days and OffLineTime down to the second.
 */
using UnityEngine;

public class GameDefine
{
    public const int GameEndRepeat = 3;
    public const int bannerRepeatTime = 20;
    public const int RestoreEedGameTimes = 3;
    public const int CropsRepeatTimes = 1;
    public const int sceneRepeatTimes = 3;
    public const string GDPRURL = "https://studio.example/privacy";
    public const bool IsDouYin = false;
}

/// <summary>
/// Its JSON form is used directly as a PlayerPrefs key for per-day flags, so renaming or reordering
/// fields changes every such key.
/// </summary>
public class TimeData
{
    public int Year;
    public int Mouth;
    public int Day;
}

public class GameTag
{
    public const string Player = "Player";

    public const string Enemy = "Enemy";

    public const string Wall = "Wall";

    public const string Bullet = "Bullet";

    public const string Item = "Item";

    public const string EnemyItemBall = "EnemyItemBall";
}

public class OffLineTime
{
    public int Year;
    public int Mouth;
    public int Day;
    public int Hour;
    public int Minute;
    public int Second;
}
