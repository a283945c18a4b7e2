using UnityEngine;

/// <summary>
/// Promotes another game (CrossPromo).
/// </summary>
public class ToastCrossPromo : ToastBase
{
}
