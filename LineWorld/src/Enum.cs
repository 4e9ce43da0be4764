/// <summary>
/// Lists an enum's values by reflection; Count enumerates them again on every read.
/// </summary>
public class Enum<T> where T : struct
{
	public static int Count => Values.Count();
	public static IEnumerable<T> Values => Enum.GetValues(typeof(T)).Cast<T>();
}
