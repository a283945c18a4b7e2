using System;
using UnityEngine;

/// <summary>
/// The data of one quest that QuestManager's prefab holds as a child; QuestManager builds the
/// quest from it. Its fields carry the names of the quest's own serialized fields.
/// </summary>
[Serializable]
public class QuestDefinition
{
	[SerializeField] private QuestType           m_quest_type         = QuestType.Invalid;
	[SerializeField] private PlayerResourceDelta m_complete_now_price = null;
	[SerializeField] private double              m_goal               = 0;
	[SerializeField] private int                 m_weight             = 0;
	[SerializeField] private string              m_sprite             = null;
	[SerializeField] private string              m_description_key    = null;
	[SerializeField] private int                 m_levels             = 0;

	#region Methods
	public QuestBase create(Transform parent)
	{
		GameObject game_object = new GameObject(EnumCache.QUEST_TYPE[m_quest_type]);
		game_object.transform.SetParent(parent, false);
		QuestBase quest = (m_quest_type == QuestType.UpgradeFranchise) ? game_object.AddComponent<QuestUpgradeFranchise>() : game_object.AddComponent<QuestBase>();
		JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(this), quest);
		return quest;
	}
	#endregion
}
