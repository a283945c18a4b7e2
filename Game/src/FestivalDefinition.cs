using UnityEngine;
using System;

[Serializable]
public class FestivalDefinition : DefinitionBase
{
    /// <summary>
    /// Serialized identifier returned unchanged by UniqueID.
    /// </summary>
    [SerializeField] string m_unique_id;
    [SerializeField] FestivalObjective[] m_objectives;
    [SerializeField] RewardCurrency[] m_reward_currency;
    [SerializeField] DecorationDefinition[] m_decorations;
    /// <summary>
    /// Key into the display-name, currency and enum-name tables used below, so it sets the sort
    /// weight, display name, reward currency type and save key together.
    /// </summary>
    [SerializeField] FestivalType m_festival_type = FestivalType.Invalid;

    public override string UniqueID
    {
        get { return m_unique_id; }
    }
    public override int SortWeight
    {
        get { return (int)m_festival_type; }
        // Assignments are ignored, so the sort weight always follows the festival type.
        set {  }
    }
    public override string DisplayName
    {
        get { return StringDefinitions.DISPLAY_NAMES_FESTIVAL[m_festival_type]; }
    }
    public FestivalType FestivalType
    {
        get { return m_festival_type; }
    }
    public PlayerResourceType PlayerResourceType
    {
        get { return FestivalManager.CURRENCY_FESTIVAL[m_festival_type]; }
    }
    public FestivalObjective[] Objectives
    {
        get { return m_objectives; }
    }
    public DecorationDefinition[] Decorations
    {
        get { return m_decorations; }
    }

    public override void editor_validate()
    {
        // Passes the festival type down so each child can check itself against it; a null array
        // makes Array.ForEach throw before later steps run.
        Array.ForEach(m_decorations, x => x.editor_validate(this.FestivalType));
        Array.ForEach(m_objectives, x => x.editor_validate(this.FestivalType));
        Array.ForEach(m_reward_currency, x => x.editor_validate(this.FestivalType));
        // Runs after the children's validation, so decorations are ordered by their validated
        // weights.
        SortingHelper.sort(m_decorations, SortType.Weight, true);
    }

    public void setup()
    {
        // Same key as clear_data, so both address the same stored objective data for this festival
        // type.
        string save_key = this.get_save_key();
        for (int i = 0; i < m_objectives.Length; ++i)
        {
            m_objectives[i].setup(m_festival_type, save_key);
        }
    }

    public void clear_data()
    {
        string save_key = this.get_save_key();
        for (int i = 0; i < m_objectives.Length; ++i)
        {
            m_objectives[i].clear_data(save_key);
        }
    }

    public ResourceID get_resource_id(DecorationType decoration_type)
    {
        // Linear scan where the first match wins; a later entry with a duplicate decoration type
        // is never returned, and null comes back when none match.
        for (int i = 0; i < m_decorations.Length; ++i)
        {
            DecorationDefinition def = m_decorations[i];
            if (def.DecorationType == decoration_type)
            {
                return def.ResourceID;
            }
        }

        return null;
    }

    public PlayerResourceDelta get_reward_currency(TierType tier_type)
    {
        // Same first-match rule as get_resource_id, keyed on tier; returns null when no entry has
        // the tier.
        for (int i = 0; i < m_reward_currency.Length; ++i)
        {
            RewardCurrency currency = m_reward_currency[i];
            if (currency.TierType == tier_type)
            {
                return currency.Currency;
            }
        }

        return null;
    }

    public string get_save_key()
    {
        // Depends only on the festival type, so two definitions with the same type share one key.
        return $"Festival::{EnumCache.FESTIVAL_TYPE[this.m_festival_type]}";
    }

    [Serializable]
    public class RewardCurrency : DefinitionBase
    {
        [SerializeField] PlayerResourceDelta m_currency;
        [SerializeField] TierType m_tier_type = TierType.Invalid;

        public override string UniqueID
        {
            // Backed by the editor display name, so it holds the tier-and-amount label only after
            // editor_validate has run.
            get { return this.m_editor_display_name; }
        }
        public override int SortWeight
        {
            get { return (int)m_tier_type; }
            set {  }
        }
        public TierType TierType
        {
            get { return m_tier_type; }
        }
        public PlayerResourceDelta Currency
        {
            get { return m_currency; }
        }

        public void editor_validate(FestivalType festival_type)
        {
            // Builds the editor label from the tier's cached name and the amount formatted with
            // two decimals.
            this.m_editor_display_name = string.Format("{0} [{1}]", EnumCache.TIER_TYPE[this.m_tier_type], StringDefinitions.double_to_string(this.m_currency.Amount, 2, true));

            PlayerResourceType playerResourceType = FestivalManager.CURRENCY_FESTIVAL[festival_type];

            if (this.m_currency.PlayerResourceType != playerResourceType)
            {
            // Replaces the delta with the festival's currency type while keeping its amount.
            this.m_currency = new PlayerResourceDelta(playerResourceType, this.m_currency.Amount);
            }
        }
    }
}
