/// <summary>
/// A fireball volley of the dragon: n shots spread over angle degrees.
/// </summary>
public class DragonShootParameters {
	public int n = 1;
	public int angle = 0;
	public bool horizontal = true;
}
