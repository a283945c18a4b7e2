/*
 * Defines a crate product tied to a tier and to the active festival, holding advisor rewards and
 * player-resource rewards. setup forces the tier into Bronze, Silver or Gold and merges both
 * serialized lists into one pool. get_random_reward draws a weighted entry from that pool, or from
 * a filtered list when RewardManager debug settings are set, and builds it as a festival reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProductFestivalCrate : ProductStandard
{
  [SerializeField] private List<RewardAdvisor> m_advisors;
  [SerializeField] private List<RewardPlayerResource> m_rewards;
  /// <summary>
  /// Holds advisors first, then resource rewards; it stays null until setup runs, so
  /// get_random_reward needs setup to have run first.
  /// </summary>
  private List<RewardBase> m_all_rewards;
  [SerializeField] private TierType m_tier_type = TierType.Invalid;
  public TierType TierType => this.m_tier_type;

  public override void setup()
  {
    base.setup();
    this.clamp_tier_type();
    this.m_all_rewards = new List<RewardBase>(this.m_advisors.Count + this.m_rewards.Count);
    for (int index = 0; index < this.m_advisors.Count; ++index)
      this.m_all_rewards.Add((RewardBase) this.m_advisors[index]);
    for (int index = 0; index < this.m_rewards.Count; ++index)
      this.m_all_rewards.Add((RewardBase) this.m_rewards[index]);
  }

  public override void finalize_purchase(ProductSource source, bool is_gift = false)
  {
    // Base finalization runs only when finalize_purchase_price returns true.
    if (!this.finalize_purchase_price(source, is_gift))
      return;
    base.finalize_purchase(source, is_gift);
  }

  public RewardBase get_random_reward()
  {
    RewardBase rewardBase = (RewardBase) null;
    if (RewardManager.DebugPlayerResourceType != PlayerResourceType.Invalid)
      rewardBase = WeightedObjectHelper.get_random_weighted_entry<RewardPlayerResource>(this.m_rewards.FindAll((Predicate<RewardPlayerResource>) (x => x.PlayerResourceType == RewardManager.DebugPlayerResourceType)));
    // This check comes after the resource filter, so with both debug settings on the advisor pick
    // replaces it; a null from either path falls through to the full pool.
    if (RewardManager.DebugIsAdvisor)
      rewardBase = WeightedObjectHelper.get_random_weighted_entry<RewardAdvisor>(this.m_advisors);
    if (rewardBase == null)
      rewardBase = WeightedObjectHelper.get_random_weighted_entry<RewardBase>(this.m_all_rewards);
    if (rewardBase == null)
      return (RewardBase) null;
    rewardBase.build(RewardSouce.Festival, true);
    return rewardBase;
  }

  public override void localize_strings()
  {
    base.localize_strings();
    this.m_display_name_localized = Localization.Format("DISPLAY_NAME_PRODUCT_FESTIVAL_CRATE", StringDefinitions.DISPLAY_NAMES_TIER_TYPE[this.m_tier_type], (object) StringDefinitions.DISPLAY_NAMES_FESTIVAL[FestivalManager.ActiveFestival]);
  }

  public override void editor_validate()
  {
    this.m_advisors.ForEach((Action<RewardAdvisor>) (x => {}));
    this.m_rewards.ForEach((Action<RewardPlayerResource>) (x => {}));
  }

  protected override string get_variant() => (string) EnumCache.TIER_TYPE[this.TierType];

  private void clamp_tier_type()
  {
    // Any other value, including the default Invalid, becomes Bronze, so the tier lookups in
    // localize_strings and get_variant only ever see one of three tiers.
    switch (this.m_tier_type)
    {
      case TierType.Bronze:
      case TierType.Silver:
      case TierType.Gold:
        break;
      default:
        this.m_tier_type = TierType.Bronze;
        break;
    }
  }
}
