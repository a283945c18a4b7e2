using UnityEngine;

// The HUD bar at the bottom of the map: fast travel and the shop.
public class HUDBottom : UIBase
{
    [SerializeField] private UIButton m_button_fast_travel = null;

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
