using UnityEngine;

/// <summary>
/// An icon drawn from a sprite of the UI atlas.
/// </summary>
public class WidgetIcon2D : MonoBehaviour
{
    [SerializeField] private UISprite m_sprite = null;

    #region public methods
    /// <summary>
    /// Shows the sprite of that name; false when there is no sprite to show.
    /// </summary>
    public bool change_sprite(string sprite_name)
    {
        if (m_sprite == null || string.IsNullOrEmpty(sprite_name))
            return false;

        m_sprite.spriteName = sprite_name;
        return true;
    }
    #endregion
}
