/*
 * Helper on an upgrade popup. It keeps its UpgradeView, finds two highlight objects on Start, and
 * after the delay given to InitLevelUpTime calls UpgradeView.LevelUpEnd. Init must therefore be
 * called before that timer fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeUI : MonoBehaviour 
{
    private GameObject Upgrade_light;
    private GameObject Cancle_light;
    private bool isUpgrade;
    private float lightMoveTime;

    private UpgradeView m_UpgradeView;

    public void Init(UpgradeView upgradeView){
        m_UpgradeView = upgradeView; 
    }

    void Start () {
        Upgrade_light = Gutil.FindChirdInParent("Upgrade_light",transform);
        Cancle_light = Gutil.FindChirdInParent("Cancel_light",transform);
    }

    public void setUpgrade(bool _bool)
    {
        isUpgrade = _bool;
    }

    public void InitLevelUpTime(float time)
    {
        Invoke("TimeEnd",time);
    }

    private void TimeEnd(){
        m_UpgradeView.LevelUpEnd();
    }
}
