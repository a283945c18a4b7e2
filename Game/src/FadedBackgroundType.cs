/// <summary>
/// The faded background layers that UIManager counts requests for. None asks for no fade; World
/// fades the 3D scene, the others the 2D panel.
/// </summary>
public enum FadedBackgroundType
{
	None,
	Popup,
	Tutorial,
	Loading,
	World,
}
