using UnityEngine;

/// <summary>
/// Shows the time left in the running lucky event.
/// </summary>
public class ToastLuckyEventTimer : ToastBase
{
}
