using UnityEngine;

/// <summary>
/// Plays its tweens from the start each time its GameObject is activated.
/// </summary>
public class TweenController : MonoBehaviour
{
    [SerializeField] private UITweener[] m_tweens = null;

    #region messages
    private void OnEnable()
    {
        UIHelper.play(m_tweens);
    }
    #endregion
}
