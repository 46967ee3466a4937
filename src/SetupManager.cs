/*
 * Holds nine public boolean fields that can be set in the Unity Inspector, one for each named
 * settings group and one for a notifications panel.
 */
using UnityEngine;

public class SetupManager : MonoBehaviour
{
    [SerializeField]
    public bool _isShowGameSetting;
    public bool _isShowEnemySetting;
    public bool _isShowMissileSetting;
    public bool _isShowExplosionEffectSetting;
    public bool _isShowCameraShakeSetting;
    public bool _isShowCameraMoveSetting;
    public bool _isShowControllerSetting;
    public bool _isShowEnvironmentSetting;

    public bool _isShowNotificationsPanel;
}
