/// <summary>
/// One-letter colour tags that LineManager records as the boss colour.
/// </summary>
public static class TagManager {

	public static string G = "G";
	public static string B = "B";
	public static string Y = "Y";
	public static string P = "P";
	public static string R = "R";

}
