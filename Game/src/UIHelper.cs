/*
 * Helpers for NGUI labels, buttons, tweens, particles and the hierarchy. Every text write ends in
 * set_value(UILabel, string), after the value has been formatted by StringDefinitions or looked up
 * in Localization. Each array overload skips a null array and then calls its single-widget version
 * once per entry, and that version skips null entries. Tween durations count the delay together
 * with the duration.
 */
using System;
using UnityEngine;

/// <summary>
/// Shared helpers for NGUI widgets: labels, tweens, particles and buttons. Every helper accepts a
/// null widget and then does nothing.
/// </summary>
public static class UIHelper
{
    #region Labels
    /// <summary>
    /// This is the only place where label text is assigned, so every other text overload passes
    /// through this null check.
    /// </summary>
    public static void set_value(UILabel label, string text)
    {
        if (label == null)
            return;

        label.text = text;
    }
    public static void set_value(UILabel[] labels, string text)
    {
        if (labels == null)
            return;

        // imax is read once before the loop, and a null entry in the array is skipped by the
        // single-label overload.
        for (int i = 0, imax = labels.Length; i < imax; ++i)
            set_value(labels[i], text);
    }
    public static void set_value(UILabel label, double value, int digits = 0, bool trim_zeros = false)
    {
        set_value(label, StringDefinitions.double_to_string(value, digits, trim_zeros));
    }
    /// <summary>
    /// Uses digits_min 0 and digits_max 2, the same defaults that the array overload below passes
    /// to build_string.
    /// </summary>
    public static void set_value(UILabel label, PlayerResourceType player_resource_type, double amount)
    {
        set_value(label, player_resource_type, amount, 0, 2);
    }
    public static void set_value(UILabel label, PlayerResourceType player_resource_type, double amount, int digits_min, int digits_max)
    {
        set_value(label, StringDefinitions.build_string(player_resource_type, amount, digits_min, digits_max));
    }
    /// <summary>
    /// A null delta clears the label to an empty string rather than leaving the text it showed
    /// before.
    /// </summary>
    public static void set_value(UILabel label, PlayerResourceDelta player_resource_delta)
    {
        set_value(label, player_resource_delta != null ? StringDefinitions.build_string(player_resource_delta) : string.Empty);
    }
    public static void set_value(UILabel[] labels, double value, int digits = 0, bool trim_zeros = false)
    {
        set_value(labels, StringDefinitions.double_to_string(value, digits, trim_zeros));
    }
    public static void set_value(UILabel[] labels, PlayerResourceType player_resource_type, double amount)
    {
        set_value(labels, StringDefinitions.build_string(player_resource_type, amount, 0, 2));
    }
    public static void set_value(UILabel[] labels, TournamentManager.League league)
    {
        set_value(labels, StringDefinitions.build_string(league));
    }

    public static void set_text(UILabel label, string text)
    {
        set_value(label, text);
    }

    /// <summary>
    /// Sets the localized text of key, formatted with args when there are any.
    /// </summary>
    public static void set_loc(UILabel label, string key, params object[] args)
    {
        // With no arguments the key goes through Get rather than Format. For example,
        // set_loc(label, "KEY") takes Get and set_loc(label, "KEY", 3) takes Format. An explicit
        // null array also takes Get.
        if (args == null || args.Length == 0)
            set_value(label, Localization.Get(key));
        else
            set_value(label, Localization.Format(key, args));
    }
    public static void set_loc(UILabel[] labels, string key, params object[] args)
    {
        if (args == null || args.Length == 0)
            set_value(labels, Localization.Get(key));
        else
            set_value(labels, Localization.Format(key, args));
    }

    public static void set_percent(UILabel label, double value, int digits = 0)
    {
        set_value(label, StringDefinitions.build_percent(value, digits));
    }
    public static void set_percent(UILabel[] labels, double value, int digits = 0)
    {
        set_value(labels, StringDefinitions.build_percent(value, digits));
    }

    /// <summary>
    /// Both values are truncated toward zero before formatting, so 2.9 out of 5.0 is built from 2
    /// and 5.
    /// </summary>
    public static void set_progress(UILabel label, double current, double total)
    {
        set_value(label, StringDefinitions.build_progress((int)current, (int)total));
    }

    public static void set_timer(UILabel label, double seconds)
    {
        set_value(label, StringDefinitions.build_timer(seconds));
    }

    public static void set_timer(UILabel[] labels, double seconds)
    {
        set_value(labels, StringDefinitions.build_timer(seconds));
    }

    /// <summary>
    /// Colours a timer label by urgency.
    /// </summary>
    public static void set_timer_color(UILabel label, bool is_urgent)
    {
        // Urgent shows red and otherwise white, so this replaces any colour the label had before.
        if (label != null)
            label.color = is_urgent ? Color.red : Color.white;
    }
    public static void set_timer_color(UILabel[] labels, bool is_urgent)
    {
        if (labels == null)
            return;

        for (int i = 0, imax = labels.Length; i < imax; ++i)
            set_timer_color(labels[i], is_urgent);
    }
    #endregion

    #region Buttons
    public static void set_available(UIButton button, bool is_available)
    {
        if (button == null)
            return;

        button.IsAvailable = is_available;
    }
    public static void set_available(UIButton[] buttons, bool is_available)
    {
        if (buttons == null)
            return;

        for (int i = 0, imax = buttons.Length; i < imax; ++i)
            set_available(buttons[i], is_available);
    }

    /// <summary>
    /// Gives the buttons under root back the availability they had before their UI disabled input,
    /// so a tutorial can point at them while that UI is locked.
    /// </summary>
    public static void restore_buttons(Component root)
    {
        if (root == null)
            return;

        // The true argument includes inactive children, so buttons on hidden objects are restored
        // as well.
        UIButton[] buttons = root.GetComponentsInChildren<UIButton>(true);
        for (int i = 0, imax = buttons.Length; i < imax; ++i)
        {
            UIButton button = buttons[i];
            // A null WasAvailable means nothing was saved, so that button keeps its current
            // availability.
            if (button.WasAvailable != null)
                button.IsAvailable = button.WasAvailable.Value;

            // Both fields are cleared for every button, so a second call finds nothing saved and
            // leaves availability alone.
            button.WasAvailable = null;
            button.DisableRequests = null;
        }
    }

    /// <summary>
    /// Answers whether a click on button runs action, as its onClick or (through its event trigger)
    /// as its press.
    /// </summary>
    public static bool has_action(UIButton button, Action action)
    {
        if (button == null || action == null)
            return false;

        UIEventTrigger trigger = button.GetComponent<UIEventTrigger>();
        int num_click = button.onClick.Count;

        // onClick and the trigger's onPress are walked as one index range. With 2 onClick entries
        // and 3 onPress entries, i 0 to 1 reads onClick and i 2 to 4 reads onPress[i - 2]. Without
        // a trigger, only onClick is read.
        for (int i = 0, imax = num_click + (trigger != null ? trigger.onPress.Count : 0); i < imax; ++i)
        {
            EventDelegate del = i < num_click ? button.onClick[i] : trigger.onPress[i - num_click];
            // An entry matches on its target object and method name. An action whose Target is not
            // a MonoBehaviour becomes null here, so it can only match an entry with a null target.
            if (del.target == (action.Target as MonoBehaviour) && del.methodName == action.Method.Name)
                return true;
        }

        return false;
    }
    #endregion

    #region Tweens
    /// <summary>
    /// Plays the tweens and returns the one that ends last (null if none). With reset the tweens
    /// start from their beginning, otherwise they go on from where they are.
    /// </summary>
    public static UITweener play(UITweener[] tweens, bool forward = true, bool reset = true)
    {
        // longest stays null for a null or empty array, or when every entry is null.
        UITweener longest = null;
        if (tweens == null)
            return longest;

        for (int i = 0, imax = tweens.Length; i < imax; ++i)
        {
            UITweener tween = play(tweens[i], forward, reset);
            // The comparison is strict, so on a tie the earlier tween is kept. For example, 0.5 +
            // 0.2 against 0.6 + 0 compares 0.7 with 0.6, and the first tween wins.
            if (tween != null && (longest == null || get_duration(tween) > get_duration(longest)))
                longest = tween;
        }

        return longest;
    }
    public static UITweener play(UITweener tween, bool forward, bool reset)
    {
        if (tween == null)
            return null;

        if (reset)
        {
            // The start depends on the direction: factor 0 when playing forward and 1 when playing
            // in reverse. Sample applies that pose at once, before Play starts moving from it.
            tween.tweenFactor = forward ? 0f : 1f;
            tween.Sample(tween.tweenFactor, false);
        }

        tween.Play(forward);
        return tween;
    }

    public static void play_tween(UITweener tween, bool forward, bool reset)
    {
        play(tween, forward, reset);
    }

    /// <summary>
    /// Unlike play's default, this passes reset false, so the tweens go on from their current
    /// factor.
    /// </summary>
    public static void play_tweens(UITweener[] tweens, bool forward)
    {
        play(tweens, forward, false);
    }

    public static void reset(UITweener tween)
    {
        if (tween == null)
            return;

        // After rewinding, the tweener is disabled, so it holds its starting pose and stops
        // updating until it is played again.
        tween.ResetToBeginning();
        tween.enabled = false;
    }
    public static void reset(UITweener[] tweens)
    {
        if (tweens == null)
            return;

        for (int i = 0, imax = tweens.Length; i < imax; ++i)
            reset(tweens[i]);
    }

    /// <summary>
    /// Puts the animation back on the first frame of the clip.
    /// </summary>
    public static void reset(Animation animation, string clip_name)
    {
        // The indexer returns null for a clip the Animation does not have, and then nothing
        // changes.
        if (animation == null || animation[clip_name] == null)
            return;

        animation[clip_name].time = 0f;
        // Sample applies the state at time 0 at once, without waiting for the next animation
        // update.
        animation.Sample();
    }

    public static float get_duration(UITweener tween)
    {
        return tween != null ? tween.duration + tween.delay : 0f;
    }
    public static float get_duration(UITweener[] tweens)
    {
        // The result is the largest delay plus duration, not the sum. For example, entries of 0.3
        // + 0.5 and 1.0 + 0 give 1.0. A null or empty array gives 0.
        float duration = 0f;
        if (tweens == null)
            return duration;

        for (int i = 0, imax = tweens.Length; i < imax; ++i)
            duration = Mathf.Max(duration, get_duration(tweens[i]));

        return duration;
    }
    #endregion

    #region Particles
    public static void play(ParticleSystem[] particle_systems)
    {
        if (particle_systems == null)
            return;

        for (int i = 0, imax = particle_systems.Length; i < imax; ++i)
        {
            if (particle_systems[i] != null)
                particle_systems[i].Play();
        }
    }

    public static void stop(ParticleSystem[] particle_systems)
    {
        if (particle_systems == null)
            return;

        for (int i = 0, imax = particle_systems.Length; i < imax; ++i)
        {
            if (particle_systems[i] == null)
                continue;

            // Clear runs after Stop, so particles already emitted vanish at once instead of living
            // out their lifetime. play does not clear anything.
            particle_systems[i].Stop();
            particle_systems[i].Clear();
        }
    }
    #endregion

    #region Hierarchy
    public static void reparent(Component widget, Transform parent, bool world_position_stays)
    {
        if (widget == null)
            return;

        widget.transform.SetParent(parent, world_position_stays);
        // Tells the NGUI widgets under the moved object that their parent changed, so they pick up
        // their new place in the hierarchy.
        NGUITools.MarkParentAsChanged(widget.gameObject);
    }

    /// <summary>
    /// Instantiates the widget of widget_id under the attach point, in place of the one there.
    /// </summary>
    public static void attach_widget(ResourceID widget_id, Transform attach_point)
    {
        if (attach_point == null)
            return;

        attach_point.destroy_children();
        ResourceManager.create<Transform>(widget_id, attach_point);
    }
    #endregion
}
