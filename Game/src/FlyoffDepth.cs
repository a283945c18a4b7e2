/// <summary>
/// Layers a flyoff is drawn under, toggled by FlyoffManager.
/// </summary>
public enum FlyoffDepth
{
	World,
	Popup,
}
