using System;
using UnityEngine;

/// <summary>
/// An amount of one player resource: a price, a reward or a change.
/// </summary>
[Serializable]
public class PlayerResourceDelta
{
	[SerializeField] protected PlayerResourceType m_player_resource_type = PlayerResourceType.Invalid;
	[SerializeField] protected double m_amount;

	public PlayerResourceType PlayerResourceType { get { return m_player_resource_type; } }
	public double Amount { get { return m_amount; } }

	public PlayerResourceDelta(PlayerResourceType player_resource_type, double amount) {
		m_player_resource_type = player_resource_type;
		m_amount = amount;
	}

	public static PlayerResourceDelta operator +(PlayerResourceDelta a, PlayerResourceDelta b) {
		return new PlayerResourceDelta(a.PlayerResourceType, a.Amount + b.Amount);
	}
}
