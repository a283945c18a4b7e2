/*
 * Lets the player pick which palette a franchise building wears. show pulls a BuildingFranchise
 * from its arguments and stores it before the base show runs. on_show_start then fills the
 * building widget, icon and name, and marks palette buttons available up to the slot that the
 * franchise's gilded tier maps to. refresh draws the selection markers, the lock displays and the
 * equipped phrase from the franchise's ActivePalette. A click on an available button writes that
 * palette to the franchise and refreshes. A locked button is handled through the shared
 * unavailable-button event, which is subscribed only between add_listeners and remove_listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets the player equip a franchise palette; palettes above the franchise's gilded tier are
/// locked.
/// </summary>
public class PopupGoldEmpirePaletteSelect : PopupBase
{
    [SerializeField] private WidgetWorldObjectBuilding m_widget_building;
    [SerializeField] private UILabel m_label_franchise_name;
    [SerializeField] private UILabel m_label_palette;
    [SerializeField] private WidgetIcon2D m_icon_franchise;
    [SerializeField] private UIButton[] m_buttons_palette;
    [SerializeField] private GameObject[] m_displays_lock;
    [SerializeField] private GameObject[] m_displays_selected;

    /// <summary>
    /// Button, lock and selection slot order: Default 0, Gold 1, Platinum 2.
    /// </summary>
    private readonly Dictionary<PaletteType, int> PALETTE_INDEX = new Dictionary<PaletteType, int>
    {
        { PaletteType.Default,  0 },
        { PaletteType.Gold,     1 },
        { PaletteType.Platinum, 2 }
    };

    /// <summary>
    /// Highest unlocked slot per tier; Invalid gives -1, which locks every slot.
    /// </summary>
    private readonly Dictionary<TierType, int> TIER_TYPE_INDEX = new Dictionary<TierType, int>
    {
        { TierType.Invalid,     -1 },
        { TierType.None,        0 },
        { TierType.Gold,        1 },
        { TierType.Platinum,    2 }
    };
    
    private BuildingFranchise m_franchise;

    #region MonoBehaviour

    public override void show(params object[] args)
    {
        if (args.Length > 0)
        {
            // The franchise is found in the arguments by its type; invoke_show rejects a null
            // franchise before the base show runs.
            invoke_show(
                GameHelperTycoon.get<BuildingFranchise>(args),
                args
            );
        }
        else
        {
            Debug.LogError("PopupGoldEmpirePaletteSelect::show - invalid argument(s).");
        }
    }

    /// <summary>
    /// Without palette buttons from the prefab, makes one per palette in slot order, each with its
    /// lock and selection displays.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Buttons assigned in the prefab are kept as they are, and the arrays are built only when
        // none were assigned.
        if (m_buttons_palette.Length > 0)
            return;

        m_buttons_palette = new UIButton[PALETTE_INDEX.Count];
        m_displays_lock = new GameObject[PALETTE_INDEX.Count];
        m_displays_selected = new GameObject[PALETTE_INDEX.Count];
        foreach (KeyValuePair<PaletteType, int> entry in PALETTE_INDEX)
        {
            // Each button is stored at its slot index, named from its palette and wired to
            // on_palette_click. Its lock and selection displays are made as its children in the
            // same slot.
            UIButton button = m_buttons_palette[entry.Value] = NGUITools.AddChild<UIButton>(gameObject);
            button.name = EnumCache.PALETTE_TYPE[entry.Key];
            button.onClick.Add(new EventDelegate(this, "on_palette_click"));
            m_displays_lock[entry.Value] = NGUITools.AddChild(button.gameObject);
            m_displays_selected[entry.Value] = NGUITools.AddChild(button.gameObject);
        }
    }
    
    #endregion

    #region Buttons

    public void on_gold_empire_click()
    {
        dismiss();
        ScreenManager.show<ScreenGoldEmpire>(UIShowSource.PopupCurrencyGoldEmpirePaletteSelectButtonGoldEmpire);
    }

    public void on_palette_click()
    {
        // The button's index is cast straight to a palette, so button order must match the enum
        // values; a button not in the array gives -1.
        var palette_type = (PaletteType)System.Array.IndexOf(m_buttons_palette, UIButton.current);
        if (palette_type == PaletteType.Invalid || m_franchise == null)
            return;

        // The choice is written to the franchise itself, and refresh then redraws the widget, the
        // markers and the label from it.
        m_franchise.ActivePalette = palette_type;

        refresh();
    }

    public void on_palette_unavailable_click()
    {
        int index = System.Array.IndexOf(m_buttons_palette, UIButton.current);
        if (index < 0)
            return;

        // Unknown buttons are ignored; the text is the same for every locked palette.
        show_widget_unavailable_info(UIButton.current.transform, Localization.Get("DESCRIPTION_LOCKED_GOLD_EMPIRE"), null);
    }
    
    #endregion

    #region PopupBase

    protected override void on_show_start()
    {
        base.on_show_start();

        m_widget_building.populate(m_franchise);

        m_icon_franchise.change_sprite(m_franchise.Definition.SpriteIcon);
        UIHelper.set_value(m_label_franchise_name, m_franchise.DisplayName);

        TierType tier_type = m_franchise.Definition.get_gilded_tier(m_franchise.GildedLevel);
        // For example, a Gold tier maps to 1, so slots 0 and 1 are available and the Platinum slot
        // is not. A None tier leaves only Default available.
        for (int i = 0; i < m_buttons_palette.Length; i++)
            m_buttons_palette[i].IsAvailable = (TIER_TYPE_INDEX[tier_type] >= i);
            
        refresh();
    }

    protected override void on_dismiss_start()
    {
        base.on_dismiss_start();

        // Dropping the franchise and emptying the widget means each new show must supply its own
        // franchise.
        m_franchise = null;
        m_widget_building.populate(null);
    }

    protected override void add_listeners()
    {
        base.add_listeners();

        UIButton.on_unavailable_button_click += on_palette_unavailable_click;
    }

    protected override void remove_listeners()
    {
        base.remove_listeners();

        UIButton.on_unavailable_button_click -= on_palette_unavailable_click;
    }

    #endregion

    #region Internal

    private void invoke_show(BuildingFranchise franchise, params object[] args)
    {
        // The field is set before the null check, so a failed show leaves it null and the popup is
        // not shown.
        m_franchise = franchise;
        if (m_franchise == null)
        {
            Debug.LogError("PopupGoldEmpirePaletteSelect::show - invalid franchise.");
            return;
        }

        base.show(args);
    }

    private void refresh()
    {
        // Guards clicks that arrive after dismiss has cleared the franchise.
        if (m_franchise == null)
            return;

        m_widget_building.set_palette(m_franchise.ActivePalette);

        // Only the marker at the active palette's slot is on; for example, Gold lights slot 1.
        for (int i = 0; i < m_displays_selected.Length; i++)
            NGUITools.SetActive(m_displays_selected[i], (PALETTE_INDEX[m_franchise.ActivePalette] == i));

        TierType tier_type = m_franchise.Definition.get_gilded_tier(m_franchise.GildedLevel);
        // The lock displays use the same tier mapping as the availability set at show start. With
        // a Gold tier only slot 2 shows its lock, and with Invalid every slot does.
        for (int i = 0; i < m_displays_lock.Length; i++)
            NGUITools.SetActive(m_displays_lock[i], (TIER_TYPE_INDEX[tier_type] < i));

        string palette = string.Empty;
        switch (m_franchise.ActivePalette)
        {
            case PaletteType.Default:   palette = "PHRASE_PALETTE_EQUIPPED_00"; break;
            case PaletteType.Gold:      palette = "PHRASE_PALETTE_EQUIPPED_01"; break;
            case PaletteType.Platinum:  palette = "PHRASE_PALETTE_EQUIPPED_02"; break;
        }

        // Palettes without a phrase leave the label empty.
        UIHelper.set_value(m_label_palette, (string.IsNullOrEmpty(palette) ? string.Empty : Localization.Get(palette)));
    }

    #endregion
}
