/// <summary>
/// Three camera angle values, numbered 0 to 2, with Normal as default.
/// </summary>
public enum eCameraAngles
{
	Normal,
	BirdView,
	Hud
}
