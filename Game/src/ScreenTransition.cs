using UnityEngine;

/// <summary>
/// The titled curtain that covers the load of a screen; it lifts when the next screen shows.
/// </summary>
public class ScreenTransition : UIBase
{
    [SerializeField] private UILabel m_label_title = null;

    #region public methods
    public override void show(params object[] args)
    {
        UIHelper.set_value(m_label_title, args.get_string());

        base.show(args);
    }
    #endregion

    #region events
    protected override void add_listeners()
    {
        base.add_listeners();

        ScreenBase.on_screen_show_event += on_screen_show_listener;
    }

    protected override void remove_listeners()
    {
        base.remove_listeners();

        ScreenBase.on_screen_show_event -= on_screen_show_listener;
    }

    private void on_screen_show_listener(ScreenBase screen)
    {
        dismiss();
    }
    #endregion
}
