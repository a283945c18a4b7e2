using System;
using UnityEngine;

public class QuestBase : MonoBehaviour, IWeightedObject
{
	// SAVE KEYS.
	protected const string SAVE_KEY_PREFIX = "QuestBase::";

	// CONSTANTS.
	private static readonly PlayerResourceDelta TOKEN_COMPLETE_NOW = new PlayerResourceDelta(PlayerResourceType.TokenQuest, 1);

	// EVENTS.
	public static event Action<QuestBase> on_quest_complete_event;

	// DATA.
	[SerializeField] protected QuestType           m_quest_type         = QuestType.Invalid;
	[SerializeField] protected PlayerResourceDelta m_complete_now_price = null;
	[SerializeField] protected double              m_goal               = 0;
	[SerializeField] protected int                 m_weight             = 0;
	[SerializeField] protected string              m_sprite             = null;
	[SerializeField] protected string              m_description_key    = null;

	// VARIABLES.
	private string m_save_key_progress        = null;
	private string m_save_key_progress_seen   = null;
	private string m_save_key_cooldown        = null;
	private string m_save_key_completion_type = null;

	#region Properties
	public QuestType           QuestType         { get { return m_quest_type; } }
	/// <summary>
	/// The resource the quest was completed with through complete_now; Invalid when it was played
	/// to its goal.
	/// </summary>
	public PlayerResourceType  CompletionType    { get { return SaveSystem.get_enum(m_save_key_completion_type, PlayerResourceType.Invalid); } private set { SaveSystem.set_enum(m_save_key_completion_type, value); } }
	public PlayerResourceDelta CompleteNowPrice  { get { return m_complete_now_price; } }
	public string              Sprite            { get { return m_sprite; } }
	public string              Description       { get; private set; }
	public int                 Weight            { get; private set; }
	public int                 Cooldown          { get { return SaveSystem.get_int(m_save_key_cooldown, 0); } set { SaveSystem.set_int(m_save_key_cooldown, value); } }
	public double              Progress          { get { return SaveSystem.get_double(m_save_key_progress, 0); } protected set { SaveSystem.set_double(m_save_key_progress, value); } }
	/// <summary>
	/// Below any progress (-1) while the quest has not been seen since it was activated.
	/// </summary>
	public double              ProgressLastSeen  { get { return SaveSystem.get_double(m_save_key_progress_seen, -1); } set { SaveSystem.set_double(m_save_key_progress_seen, value); } }
	public virtual double      Goal              { get { return m_goal; } }
	public virtual double      ProgressInitial   { get { return 0; } }
	#endregion

	#region Methods
	public virtual void setup()
	{
		m_save_key_progress        = SAVE_KEY_PREFIX + EnumCache.QUEST_TYPE[m_quest_type] + "Progress";
		m_save_key_progress_seen   = SAVE_KEY_PREFIX + EnumCache.QUEST_TYPE[m_quest_type] + "ProgressLastSeen";
		m_save_key_cooldown        = SAVE_KEY_PREFIX + EnumCache.QUEST_TYPE[m_quest_type] + "Cooldown";
		m_save_key_completion_type = SAVE_KEY_PREFIX + EnumCache.QUEST_TYPE[m_quest_type] + "CompletionType";
	}

	/// <summary>
	/// Starts the quest over from its initial progress.
	/// </summary>
	public virtual void activate()
	{
		Progress         = ProgressInitial;
		ProgressLastSeen = -1;
		CompletionType   = PlayerResourceType.Invalid;
	}

	/// <summary>
	/// A quest on cooldown is never picked.
	/// </summary>
	public void cache_weight()
	{
		Weight = (Cooldown > 0) ? 0 : m_weight;
	}

	/// <summary>
	/// Pays a quest token when one is held, otherwise the premium price, and completes the quest.
	/// </summary>
	public bool complete_now()
	{
		if (Progress >= Goal)
		{ return false; }
		PlayerResourceDelta price = PlayerResourceManager.has_amount(TOKEN_COMPLETE_NOW) ? TOKEN_COMPLETE_NOW : m_complete_now_price;
		if (!PlayerResourceManager.remove_amount(price, PlayerResourceSource.Quest))
		{ return false; }
		CompletionType = price.PlayerResourceType;
		update_progress(Goal - Progress);
		return true;
	}

	public void localize_strings()
	{
		Description = Localization.Format(m_description_key, StringDefinitions.build_string(Goal - ProgressInitial, 0));
	}

	/// <summary>
	/// Progress stops at the goal; reaching it raises on_quest_complete_event once.
	/// </summary>
	public void update_progress(double delta)
	{
		if (Progress >= Goal)
		{ return; }
		Progress = Math.Min(Progress + delta, Goal);
		if (Progress >= Goal && on_quest_complete_event != null)
		{ on_quest_complete_event(this); }
	}

	public virtual void editor_validate()
	{
	}
	#endregion
}
