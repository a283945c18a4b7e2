/*
 * A popup revealing a newly unlocked palette for a franchise building. show takes the
 * BuildingFranchise from its arguments; if that is null it logs an error and does not show.
 * Showing plays a sound, fills the building widget and writes the palette name, and dismissing
 * clears the franchise and the widget.
 */
using UnityEngine;

public class PopupGoldEmpirePaletteReveal : PopupBase
{
    [SerializeField] private UILabel m_label_palette;
    [SerializeField] private WidgetWorldObjectBuilding m_widget_building;
    
    private BuildingFranchise m_franchise;

    #region MonoBehaviour

    public override void show(params object[] args)
    {
        if (args.Length > 0)
        {
            invoke_show(
                GameHelperTycoon.get<BuildingFranchise>(args),
                args
            );
        }
        else
        {
            Debug.LogError("PopupGoldEmpirePaletteReveal::show - invalid argument(s).");
        }
    }
    
    #endregion

    #region PopupBase

    protected override void on_show_start()
    {
        base.on_show_start();

        SoundManager.play_sound(SoundType.UIGildedPaletteReveal);

        m_widget_building.populate(m_franchise);
        UIHelper.set_loc(m_label_palette, "PHRASE_PALETTE_UNLOCKED", new object[] {
            StringDefinitions.DISPLAY_NAMES_PALETTE[m_franchise.ActivePalette]
        });
    }

    protected override void on_dismiss_start()
    {
        base.on_dismiss_start();

        // The reference and the widget are cleared so nothing from this franchise remains until
        // the next show.
        m_franchise = null;
        m_widget_building.populate(null);
    }

    #endregion

    #region Internal

    private void invoke_show(BuildingFranchise franchise, params object[] args)
    {
        m_franchise = franchise;
        // A null franchise stops the popup from showing, because on_show_start reads it.
        if (m_franchise == null)
        {
            Debug.LogError("PopupGoldEmpirePaletteReveal::show - invalid franchise.");
            return;
        }

        base.show(args);
    }

    #endregion
}
