using UnityEngine;

// The HUD bar at the bottom of the map: fast travel, the shop and the active advisors' slots and preset.
public class HUDBottom : UIBase
{
    [SerializeField] private UIButton m_button_fast_travel = null;
    [SerializeField] private WidgetAdvisorSlot m_advisor_slot_00 = null;
    [SerializeField] private WidgetAdvisorSlot m_advisor_slot_01 = null;
    [SerializeField] private WidgetAdvisorSlot m_advisor_slot_02 = null;
    [SerializeField] private WidgetAdvisorPreset m_advisor_preset = null;

    public Transform ButtonFastTravelTransform { get { return m_button_fast_travel.transform; } }

    #region public methods
    public void on_fast_travel_click()
    {
        PopupManager.show<PopupFastTravel>(UIShowSource.HUDBottomButtonTravel);
    }

    public void on_shop_click()
    {
        ScreenManager.show<ScreenShop>(UIShowSource.HUDBottomButtonShop);
    }
    #endregion
}
