/*
 * Holds resource path strings for crops, props, lighting, HUDs, coin effects, pass screens and
 * particle effects, kept in one place so loading code refers to them by name. Being const, each
 * value is copied into every referencing site at compile time, so changing one needs those sites
 * rebuilt.
 */
using UnityEngine;

/// <summary>
/// 路径管理
/// </summary>
public class PathMgr
{
    #region Crops

    /// <summary>
    /// The crop group holds the crop item prefab followed by one base path for each crop kind.
    /// </summary>
    public const string pahtCrops = "Game/Crops/CropsItem";
    public const string pathGress = "Perfabs/grass/grass_0";
    public const string pathCabbage = "Perfabs/grass/Cabbage_0";
    public const string pathCarrot = "Perfabs/grass/Carrot_0";
    public const string pathCorn = "Perfabs/grass/Corn_0";
    public const string pathPumpkin = "Perfabs/grass/Pumpkin_0";
    public const string pathSunflower = "Perfabs/grass/Sunflower_0";
    public const string pathWatermelon = "Perfabs/grass/watermelon_0";
    /// <summary>
    /// pathGoldGress holds the same string as pathGress, so both crops share this base path.
    /// </summary>
    public const string pathGoldGress = "Perfabs/grass/grass_0";


    /// <summary>
    /// The goods folder path is followed by the well, bucket and box props.
    /// </summary>
    public const string pathGoods = "Perfabs/Goods";
    public const string pathWell = "Perfabs/Well/Well_002";
    public const string pathBucket = "Perfabs/Well/Wooden barrel_02";
    public const string pathBox = "Perfabs/Well/case_01";


    #endregion
    /// <summary>
    /// 草皮
    /// </summary>
    public const string pathWallItem = "Game/Wall/WallItem";
    public const string pathPlayer = "Game/Player/Player";
   
    /// <summary>
    /// 割草机
    /// </summary>
    public const string pathLandMover = "Perfabs/Goods/Lawn mower_02";
    /// <summary>
    /// 狗
    /// </summary>
    public const string pathDog = "Perfabs/Goods/A_dog_01";
    /// <summary>
    /// 狗狗
    /// </summary>
    public const string pathDog2 = "Perfabs/Goods/A_dog_02";
    /// <summary>
    /// 地块
    /// </summary>
    public const string pathGround = "Perfabs/Goods/land";
    /// <summary>
    /// 游戏场景
    /// </summary>
    public const string pathScene = "Perfabs/Goods/Scene_04";

    /// <summary>
    /// There are four lighting prefabs: day, dusk, night and rain.
    /// </summary>
    public const string pathLightDay = "Perfabs/light/light_Day";
    public const string pathLightDusk = "Perfabs/light/light_Dusk";
    public const string pathLightNight = "Perfabs/light/light_Night";
    public const string pathLightrain = "Perfabs/light/light_rain";
    /// <summary>
    /// 地鼠
    /// </summary>
    public const string pathRabbit = "Perfabs/Goods/A_rabbit_01";

    public const string pathDogHud = "Game/Hud/DogHud";
    public const string pathRabbitHud = "Game/Hud/RabbitHud";

    public const string pathHole = "Perfabs/Goods/Rabbit hole";

    /// <summary>
    /// 金币Hud
    /// </summary>
    public const string pathCoinAdd = "Game/Coin/CoinAdd";
    /// <summary>
    /// This equals the literal that CoinMoveMgr passes to Gutil.InstanceGameObject; that code does
    /// not reference this constant, so the two must be edited together.
    /// </summary>
    public const string pathCoinMove = "Game/Coin/CoinMove";

    /// <summary>
    /// 苹果
    /// </summary>
    public const string pathClearance_apple = "Perfabs/Goods/Clearance_apple";
    public const string pathClearance_Cast = "Perfabs/Goods/Clearance_apple_case";

    /// <summary>
    /// GameMgr.ShowPass uses pathPassNormal for PassType.Normal and pathPassReward for any other
    /// pass type.
    /// </summary>
    public const string pathPassNormal = "UI/A_pass";
    public const string pathPassReward = "UI/A_pass_reward";
    public const string pathFull = "Perfabs/Goods/full";

    public const string pathEffectUI = "Perfabs/Effects/E_UI_win";
    public const string pathEffectBuildUpgradeUI = "Perfabs/Effects/E_liveup_build";
    /// <summary>
    /// There is one cut effect per crop kind, and gold grass has its own "_g" effect instead of
    /// sharing the grass one.
    /// </summary>
    public const string pathEffectCutGrass = "Perfabs/Effects/E_cutgrass";
    public const string pathEffectCutCabbage = "Perfabs/Effects/E_cutcabbage";
    public const string pathEffectCutCarrot = "Perfabs/Effects/E_cutcarrot";
    public const string pathEffectCutCorn = "Perfabs/Effects/E_cutcorn";
    public const string pathEffectCutPumpkin = "Perfabs/Effects/E_cutpumpkin";
    public const string pathEffectCutSunflower = "Perfabs/Effects/E_cutsunflower";
    public const string pathEffectCutWatermelon = "Perfabs/Effects/E_cutwatermelon";
    public const string pathEffectCutGoldGress = "Perfabs/Effects/E_cutgrass_g";

    /// <summary>
    /// These are effect paths for hits, the mower's idle smoke, rabbit disappearance and reward
    /// coins.
    /// </summary>
    public const string pathEffectHit = "Perfabs/Effects/E_zhuangjiyanchen";

    public const string pathEffectCarStay = "Perfabs/Effects/E_car_changtaiyanchen";

    public const string pathEffectRabbitDestory = "Perfabs/Effects/Animal disappearance";
    public const string pathEffectRewardCoin = "Perfabs/Effects/jinbi";
}
