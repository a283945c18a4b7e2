/*
 * Turns on only the lineage display whose array index equals the active lineage's enum value, each
 * time this widget is enabled.
 */
using UnityEngine;

public class WidgetShopLineageCurrency : MonoBehaviour {
	[SerializeField] private GameObject[] m_displays_lineage;

	private void OnEnable() {
		for (int i = 0; i < m_displays_lineage.Length; i++) {
			NGUITools.SetActive(m_displays_lineage[i], i == (int)KingdomManager.ActiveLineage);
		}
	}
}
