/// <summary>
/// The menu's choices handed on to GameScene: the map file is "map" + level ("fast" for the quick
/// game), map is the chosen area.
/// </summary>
public class MenuData {
	public static string level;
	public static string map;
}
