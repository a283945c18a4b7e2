/*
 * on_show_start builds the reel: fetch_data fills m_gacha_advisors with the drawn advisor at
 * FINAL_INDEX, and populate rebuilds the widgets with their bodies hidden. gacha_prep_coroutine,
 * gacha_spin_coroutine and gacha_reveal_coroutine then run in sequence. The reveal finds the
 * widget holding the selected advisor and stores it, its index and its position;
 * anim_event_show_body, on_reveal_click and on_reward_sequence_finished all rely on these.
 * on_reveal_click awards the advisor and, once any flyoffs end, on_reward_sequence_finished
 * returns the widget to the grid and dismisses the screen.
 */
using UnityEngine;

/// <summary>
/// Screen that plays the advisor gacha: builds a long reel of advisors with the drawn one fixed near
/// the end, spins to it, then reveals it in a separate panel until confirmed.
/// </summary>
[RequireComponent(typeof(Animation))]
public class ScreenAdvisorGachaSpin : ScreenScrollable
{
    private const int FINAL_INDEX        = 3; // The final reveal SHOULD be 4 spots from the end (visually), to account for the 5 visible widgets at once.
    private const int FINAL_WIDGET_INDEX = 4; // This should always be the middle widget
    private const int NUM_VISIBLE_WIDGETS = 5;

    #region Properties
    public Transform ButtonConfirmTransform
    {
        get { return m_button_confirm.transform;  }
    }
    #endregion

    #region Serialize Fields
    [SerializeField] private Animation          m_animation_stars     = null;
    [SerializeField] private AnimationClip[]    m_animation_clip_stars = null;
    [SerializeField] private AnimationClip      m_animation_clip_new   = null;
    [SerializeField] private AnimationClip      m_animation_clip_duplicate   = null;
    [SerializeField] private AnimationClip      m_animation_clip_open  = null;

    [SerializeField] private WidgetScrollableAdvisor m_widget_advisor_new = null;
    [SerializeField] private GameObject         m_overlay       = null;

    [SerializeField] private UIPanel            m_reveal_panel    = null;
    [SerializeField] private UIButton           m_button_confirm  = null;
    [SerializeField] private UILabel            m_label_confirm   = null;

    [SerializeField] private float m_gacha_reveal_delay = 0.0f;
    [SerializeField] private float m_widget_tween_delay = 0.0f;
    [SerializeField] private AnimationCurve m_animation_curve = null;
    /// <summary>
    /// t advances by this much per second along m_animation_curve, so 0.25 takes four seconds to
    /// reach the curve's end.
    /// </summary>
    [SerializeField] [Range(0.001f, 0.25f)] private float  m_spin_speed            = 1.0f;
    /// <summary>
    /// Largest random shift of the stop position, as a fraction of one cell height, in either
    /// direction.
    /// </summary>
    [SerializeField] [Range(0.01f, 0.45f)] private float m_final_offset_percent = 0.0f;
    [SerializeField] [Range(0.01f, 2.0f)] private float m_final_offset_exponent = 0.0f;

    #region ABVars
    /// <summary>
    /// Length of the reel array; fetch_data raises it to at least FINAL_INDEX.
    /// </summary>
    [SerializeField] [Range(20, 80)] private int m_desired_array_count = 0;
    #endregion ABvars
    #endregion

    #region Fields
    private Vector3                  m_widget_position = Vector3.zero;
    private WidgetScrollableAdvisor  m_final_scrollable_widget = null;

    private AdvisorBase[]       m_gacha_advisors  = null;
    private Animation           m_animation       = null;
    /// <summary>
    /// Read from the widget's TweenPosition on the first reveal only, because the reveal then sets
    /// that tween's delay to zero; later reveals reuse this cached value.
    /// </summary>
    private float               m_final_tween_delay = 0.0f;
    private int                 m_final_widget_index = 0;
    #endregion

    #region Events
    public static event System.Action on_gacha_reveal_complete_event;
    public static event System.Action<GachaState> on_gacha_user_choice_event;
    #endregion

    #region Data
    /// <summary>
    /// Payload type of on_gacha_user_choice_event.
    /// </summary>
    public class GachaState
    {
        public TierType    TierType    { get; set; }
        public AdvisorBase Winner      { get; set; }
        public AdvisorBase NeigborA    { get; set; }
        public AdvisorBase NeigborB    { get; set; }
        public int         SpinCount   { get; set; }
        public bool        SpinAgain   { get; set; }
        public PriceStatus PriceStatus { get; set; }
    }
    #endregion

    #region Anim Events
    public void anim_event_play_stars()
    {
        if (m_animation_stars == null) { return; }

        // The drawn advisor's rarity, as an int, picks the stars clip; a missing or null clip
        // plays nothing.
        int rarity_index = (int)m_gacha_advisors[FINAL_INDEX].Rarity;
        if (ListHelper.is_index_valid(m_animation_clip_stars, rarity_index) && m_animation_clip_stars[rarity_index] != null)
        {
            m_animation_stars.Play(m_animation_clip_stars[rarity_index].name);
        }
    }
    #endregion

    #region Helpers
    //Show the body of the gacha widget
    public void anim_event_show_body(int offset)
    {
        // offset is relative to the widget found at the reveal; before any reveal that index is 0.
        // Indices outside the widgets are ignored.
        if (!ListHelper.is_index_valid(m_scrollable_base.Widgets, m_final_widget_index + offset)) { return; }
        
        WidgetScrollableAdvisor widget_scrollable_advisor = m_scrollable_base.Widgets[m_final_widget_index + offset] as WidgetScrollableAdvisor;
        if (widget_scrollable_advisor != null)
        {
            widget_scrollable_advisor.show_portrait_body(true);
        }
    }
    #endregion Helpers

    #region Click Events
    public void on_reveal_click()
    {
        float flyoff_delay = 0.0f;

        // Only an amount above double.Epsilon shows soft-currency flyoffs from the revealed
        // widget, and their duration delays the end of the sequence by that much plus 0.1 seconds.
        double gacha_amount = AdvisorManager.Gacha.award_selected_advisor();
        if (gacha_amount > double.Epsilon)
        {
            flyoff_delay = FlyoffManager.show_popup_resource_flyoffs(this, KingdomManager.ActiveCurrencySoft, gacha_amount, 0.0f, m_final_scrollable_widget.transform);
        }

        GameHelper.wait_to_call(this, on_reward_sequence_finished, flyoff_delay + 0.1f);
    }
    #endregion

    #region PopupScrollable
    protected override ISortable[] fetch_data()
    {
        int selected_index = -1;
        AdvisorBase[] advisors = AdvisorManager.Gacha.get_gacha_advisors(out selected_index);

        for (int i = 0; i < advisors.Length; ++i)
        {
            // Portraits are loaded ahead of the rebuild; on_dismiss_start unloads those of
            // advisors that are locked or inactive.
            ResourceManager.preload<AdvisorPortrait>(advisors[i].PortraitID);
        }

        m_desired_array_count = Mathf.Max(FINAL_INDEX, m_desired_array_count);
        m_gacha_advisors = new AdvisorBase[m_desired_array_count];

        // Set the selected advisor at the desired index, and populate the rest
        m_gacha_advisors[FINAL_INDEX] = advisors[selected_index];

        // The winner was copied out by selected_index before shuffling, since the shuffle moves
        // entries and would leave that index pointing elsewhere.
        GameHelper.shuffle(advisors);

        // Counts how often each shuffled entry has been placed. index rises at slot 0 and every
        // advisors.Length slots, and an entry is skipped once its count reaches index. With 10
        // advisors, slots 0 to 9 use each at most once, and slots up to 19 at most twice.
        int[] rarity_counts = new int[advisors.Length];
        // offset points each slot at the entry it must differ from. With FINAL_INDEX 3, slots 0, 1
        // and 2 read i + 3, i + 2 and i + 1, each time the winner at slot 3. After the winner,
        // offset -1 compares each slot with the one before it.
        int offset = FINAL_INDEX;
        int index = 0;
        for (int i = 0; i < m_gacha_advisors.Length; ++i)
        { 
            if ((i % rarity_counts.Length) == 0) { index++; }

            if (i == FINAL_INDEX) { offset = -1; continue; }

            // Alternate between looping in either direction
            AdvisorBase selected_advisor = m_gacha_advisors[i + offset];
            // The scan starts from either end at random, so the first matching advisor is not
            // always the same one.
            bool forward = Random.value > 0.5f;
            for (int j = (forward ? 0 : advisors.Length - 1);
                     (forward ? j < advisors.Length : j >= 0);
                     j += (forward ? 1 : -1))
            {
                // Limit reoccurance of advisors
                if (rarity_counts[j] == index) { continue; }

                // No duplicates in a row
                if (advisors[j] == selected_advisor) { continue; }

                // Only an advisor of a different rarity from the neighbour is taken in this pass.
                if (advisors[j].Rarity != selected_advisor.Rarity)
                {
                    m_gacha_advisors[i] = advisors[j];
                    rarity_counts[j]++;
                    break;
                }
            }

            // Get any valid advisor, that hasn't appeared in the sequence yet
            if (m_gacha_advisors[i] == null)
            {
                // Fallback when no different-rarity advisor qualifies: the first entry under its
                // cap, whatever its rarity or neighbour.
                for (int j = 0; j < advisors.Length; j++)
                { 
                    if (advisors[j] == null || rarity_counts[j] == index) { continue; }

                    m_gacha_advisors[i] = advisors[j];
                    rarity_counts[j]++;
                    break;
                }
            }

            // i is still getting incremented, so it messes up u/d.
            // Just cap it at the last u/d for the array, after the reveal.
            if (i < FINAL_INDEX) { offset--; }
        }

        System.GC.Collect();
        return m_gacha_advisors;
    }
    protected override void on_show_start()
    {
        base.on_show_start();

        // The new-advisor widget stays hidden until the reveal populates it.
        NGUITools.SetActive(m_widget_advisor_new, false);
        populate();

        // This coroutine runs the prep, spin and reveal one after another.
        StartCoroutine(gacha_prep_coroutine());
    }
    protected override void on_dismiss_start()
    {
        base.on_dismiss_start();

        m_gacha_advisors = null;

        // The reel's data entries are the advisors from fetch_data, so the portraits preloaded
        // there are unloaded here unless the advisor is unlocked and active.
        for (int i = 0; i < m_scrollable_base.Data.Length; ++i)
        {
            AdvisorBase advisor = m_scrollable_base.Data[i] as AdvisorBase;
            if (!advisor.IsUnlocked || !AdvisorManager.is_active(advisor))
            {
                ResourceManager.unload(advisor.PortraitID);
            }
        }

        System.GC.Collect();
    }
    #endregion

    #region PopupBase
    public override bool navigate_backwards()
    {
        // Back navigation never leaves the spin; the screen closes through
        // on_reward_sequence_finished.
        return false;
    }
    #endregion

    #region Loading
    private void populate()
    {
        m_scrollable_base.rebuild(fetch_data());

        for (int i = 0; i < m_scrollable_base.Widgets.Length; ++i)
        {
            WidgetScrollableAdvisor widget = m_scrollable_base.Widgets[i] as WidgetScrollableAdvisor;
            if (widget != null)
            {
                // Bodies stay hidden until anim_event_show_body shows them.
                widget.show_portrait_body(false);
            }
        }
    }
    #endregion Loading

    #region Animation
    private System.Collections.IEnumerator gacha_prep_coroutine()
    {
        NGUITools.SetActive(m_overlay, true);

        // Avoids any changes in hitboxes
        m_scrollable_base.GridTransform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
        yield return null;

        // The start index matches the Length - 10 cells the spin then travels.
        yield return StartCoroutine(m_scrollable_base.snap_to_index_coroutine(m_gacha_advisors.Length-10));
        yield return null;  //Need to yield a frame first to allow the [SnapToIndex] method to fully work
       
        m_animation.Play(m_animation_clip_open.name);
        // Widgets only start their show tweens after the whole open clip has played.
        yield return new WaitForSeconds(m_animation_clip_open.length);

        float delay = 0.0f;
        // Widgets pop from last to first, each m_widget_tween_delay later than the previous one
        // with a matching sound. With 5 widgets and 0.1 seconds, they start at 0 to 0.4, and delay
        // ends at 0.5, which is waited on before spinning.
        for (int i = m_scrollable_base.Widgets.Length - 1; i >= 0; i--)
        {
            WidgetScrollableAdvisor widget = m_scrollable_base.Widgets[i] as WidgetScrollableAdvisor;
            widget.play_show_tweens(delay);

            SoundManager.play_sound(SoundType.UIAdvisorWheelPop, delay);

            delay += m_widget_tween_delay;
        }

        yield return null;
        // Animation should have snapped everything to the correct position.
        m_scrollable_base.GridTransform.localScale = Vector3.one;
        NGUITools.SetActive(m_overlay, false);

        // Allow all transform pops to finish up
        yield return new WaitForSeconds(delay);

        yield return StartCoroutine(gacha_spin_coroutine());
    }
    private System.Collections.IEnumerator gacha_spin_coroutine()
    {
        float t = 0.0f, y_current = 0.0f;

        float cell_height = m_scrollable_base.CellHeight;
        // Example: a cell height of 100 and a 40-entry reel give 3000 units. A percent of 0.2 then
        // shifts the stop by up to 20 units either way, biased by m_final_offset_exponent.
        float total_distance = cell_height * (m_gacha_advisors.Length-10);
        
        // Randomize the final position
        total_distance += MathHelper.random_biased_lerp(0.0f, cell_height * m_final_offset_percent, m_final_offset_exponent) * (Random.value < 0.5f ? 1.0f : -1.0f);

        WidgetScrollable closest_widget = null;
        while(y_current < total_distance)
        {
            // Each frame moves toward total_distance times the curve at t. The step is capped at
            // half a cell, so the closest widget changes at most once a frame and each beep is
            // heard. The first frame evaluates the curve at t = 0.
            float dy = total_distance * m_animation_curve.Evaluate(t) - y_current;
            dy = Mathf.Clamp(dy, -cell_height * 0.5f, cell_height * 0.5f);
            t = Mathf.Clamp01(t + m_spin_speed * Time.deltaTime);
            y_current += dy;

            // A failed scroll move ends the spin early and goes on to the reveal.
            if (!m_scrollable_base.move_scroll_view_transform(-dy, true, true))
            {
                break;
            }

            if (closest_widget != m_scrollable_base.ClosestWidget)
            {
                SoundManager.play_sound(SoundType.UIAdvisorWheelBeep, 0.0f);
            }
            closest_widget = m_scrollable_base.ClosestWidget;

            yield return null;
        }

        yield return StartCoroutine(gacha_reveal_coroutine());
    }
    private System.Collections.IEnumerator gacha_reveal_coroutine()
    {
        SoundManager.play_sound(SoundType.UIAdvisorWheelReveal, 0.0f);

        yield return new WaitForSeconds(m_gacha_reveal_delay);

        AdvisorBase advisor = AdvisorManager.Gacha.SelectedAdvisor;
        // The first widget whose data is the selected advisor becomes the revealed one, even if
        // that advisor also sits elsewhere on the reel.
        for (int i = 0; i < m_scrollable_base.Widgets.Length; ++i)
        {
            if (m_scrollable_base.Widgets[i].Data == advisor)
            {
                m_final_widget_index = i;
                m_final_scrollable_widget = m_scrollable_base.Widgets[i] as WidgetScrollableAdvisor;
                break;
            }
        }

        m_widget_advisor_new.populate(advisor);
        NGUITools.SetActive(m_widget_advisor_new, true);

        // An already unlocked advisor shows the refund for its rarity with two decimals and plays
        // the duplicate clip; otherwise the new clip plays.
        if (advisor.IsUnlocked)
        {
            double refund_amount = AdvisorManager.Gacha.get_refund_amount(advisor.Rarity);
            m_label_confirm.text = string.Format("Sell For:\n${0}", StringDefinitions.double_to_string(refund_amount, 2));
            m_animation.Play(m_animation_clip_duplicate.name);
        }
        else
        {
            m_label_confirm.text = "Add To Collection!";
            m_animation.Play(m_animation_clip_new.name);
        }

        // Kept so on_reward_sequence_finished can put the widget back where it was in the grid.
        m_widget_position = m_final_scrollable_widget.transform.localPosition;
        TweenPosition tween_position = m_final_scrollable_widget.GetComponent<TweenPosition>();

        // There are multiple rarities, each with different animations
        if (m_final_tween_delay == 0.0f) { m_final_tween_delay = tween_position.delay; }

        yield return new WaitForSeconds(m_final_tween_delay);

        UIHelper.reparent(m_final_scrollable_widget, m_reveal_panel.transform, false);
        // The tween starts from wherever the widget sits after reparenting, and its delay is
        // zeroed because the wait above already covered it.
        tween_position.from = m_final_scrollable_widget.transform.localPosition;

        tween_position.delay = 0.0f;
        UIHelper.play_tween(tween_position, true, true);

		if (on_gacha_reveal_complete_event != null) {
			on_gacha_reveal_complete_event();
		}
    }
    private void on_reward_sequence_finished()
    {
        // Undoes the reveal: the widget goes back to the grid at its stored position, and the
        // stars and new-advisor widget are hidden before dismissing.
        UIHelper.reparent(m_final_scrollable_widget, m_scrollable_base.GridTransform, false);
        m_final_scrollable_widget.transform.localPosition = m_widget_position;

        NGUITools.SetActiveChildren(m_animation_stars.gameObject, false);
        NGUITools.SetActive(m_widget_advisor_new, false);

        dismiss();
    }
    #endregion Animation

    #region MonoBehaviour
    protected override void Awake()
    {
        base.Awake();

        // RequireComponent ensures the Animation exists; it is passed to UIHelper.reset with the
        // open clip before the first show.
        m_animation = GetComponent<Animation>();
        UIHelper.reset(m_animation, m_animation_clip_open.name);
    }
    #endregion
}
