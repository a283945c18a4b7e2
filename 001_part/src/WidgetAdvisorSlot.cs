using UnityEngine;

public class WidgetAdvisorSlot : MonoBehaviour
{
}
