using System;
using UnityEngine;

public class QuestBase : MonoBehaviour, IWeightedObject
{
	// SAVE KEYS.
	protected const string SAVE_KEY_PREFIX = "QuestBase::";

	// EVENTS.
	public static event Action<QuestBase> on_quest_complete_event;

	// DATA.
	[SerializeField] protected QuestType           m_quest_type         = QuestType.Invalid;
	[SerializeField] protected PlayerResourceType  m_completion_type    = PlayerResourceType.Invalid;
	[SerializeField] protected PlayerResourceDelta m_complete_now_price = null;
	[SerializeField] protected double              m_goal               = 0;
	[SerializeField] protected int                 m_weight             = 0;
	[SerializeField] protected string              m_sprite             = null;
	[SerializeField] protected string              m_description_key    = null;

	#region Properties
	public QuestType           QuestType         { get { return m_quest_type; } }
	public PlayerResourceType  CompletionType    { get { return m_completion_type; } }
	public PlayerResourceDelta CompleteNowPrice  { get { return m_complete_now_price; } }
	public string              Sprite            { get { return m_sprite; } }
	public string              Description       { get; private set; }
	public int                 Weight            { get; private set; }
	public int                 Cooldown          { get; set; }
	public double              Progress          { get; protected set; }
	public double              ProgressLastSeen  { get; set; }
	public virtual double      Goal              { get { return m_goal; } }
	public virtual double      ProgressInitial   { get { return 0; } }
	#endregion

	#region Methods
	public virtual void setup()
	{
		throw new NotImplementedException();
	}

	public virtual void activate()
	{
		throw new NotImplementedException();
	}

	public void cache_weight()
	{
		throw new NotImplementedException();
	}

	public bool complete_now()
	{
		throw new NotImplementedException();
	}

	public void localize_strings()
	{
		throw new NotImplementedException();
	}

	public void update_progress(double delta)
	{
		throw new NotImplementedException();
	}

	public virtual void editor_validate()
	{
	}
	#endregion
}
