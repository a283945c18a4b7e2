using UnityEngine;

// The HUD bar at the top: the menu and the gem boost.
public class HUDTop : UIBase
{
    [SerializeField] private UIButton m_button_gem_boost = null;
    [SerializeField] private UIButton m_button_menu = null;

    public Transform ButtonGemBoostTransform { get { return m_button_gem_boost.transform; } }
    public Transform ButtonMenuTransform { get { return m_button_menu.transform; } }

    #region public methods
    public void on_gem_boost_click()
    {
        PopupManager.show<PopupGemBoost>(UIShowSource.Untracked);
    }

    public void on_menu_click()
    {
        ScreenManager.show<ScreenMenu>(UIShowSource.HUDTopButtonMenu);
    }
    #endregion
}
