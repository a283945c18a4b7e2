using UnityEngine;

/// <summary>
/// Offers the next Midas tap tier.
/// </summary>
public class ToastMidasTap : ToastBase
{
}
