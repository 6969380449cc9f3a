/// <summary>
/// The sound volume, 1 by default.
/// </summary>
public class OptionController {
	public static float sfx = 1f;
}
