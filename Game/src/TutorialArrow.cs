using UnityEngine;

/// <summary>
/// Defines the class for Tutorial arrow.
/// </summary>
public class TutorialArrow : MonoBehaviour
{
  #region Serialized
  /// <summary>
  /// Defines the visual looping uitweener that bounces the arrow up and down.
  /// </summary>
  [SerializeField]
  private GameObject m_visual;
  #endregion
  
  #region Properties
  /// <summary>
  /// Gets the visual.
  /// </summary>
  /// <value>The visual.</value>
  public GameObject Visual
  {
    get
    {
      return m_visual;
    }
  }
  #endregion
}
