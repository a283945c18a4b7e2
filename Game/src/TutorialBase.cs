using System;
using UnityEngine;

// The base of every tutorial. TutorialManager instantiates one tutorial at a time under its root;
// a dismissed tutorial is destroyed once its dismiss completes.
public abstract class TutorialBase : UIBase
{
    public static event Action<TutorialBase> on_tutorial_show_event;
    public static event Action<TutorialBase> on_tutorial_dismiss_event;

    #region events
    protected override void on_show_start()
    {
        UIManager.enable_faded_background(this, FadedBackgroundType.Tutorial);

        base.on_show_start();

        if (on_tutorial_show_event != null)
            on_tutorial_show_event(this);
    }

    protected override void on_dismiss_start()
    {
        UIManager.disable_faded_background(this, FadedBackgroundType.Tutorial);

        base.on_dismiss_start();

        if (on_tutorial_dismiss_event != null)
            on_tutorial_dismiss_event(this);
    }

    protected override void on_dismiss_complete()
    {
        base.on_dismiss_complete();

        Destroy(gameObject);
    }
    #endregion
}
