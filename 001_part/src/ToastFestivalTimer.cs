using UnityEngine;

/// <summary>
/// Shows the time left in the active festival.
/// </summary>
public class ToastFestivalTimer : ToastBase
{
}
