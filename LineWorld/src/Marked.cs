/*
 * Tags a value with a phantom type. The marker is never stored, and the overload taking a marker
 * ignores its value, which only guides type inference.
 */
using LanguageExt;

public interface IMarked<out Data, Marker>
{
	Data data { get; }
}

public record Marked<Data, Marker> (Data data) : IMarked<Data, Marker>;

public static class Marked
{
	public static IMarked<Data, Marker> mark<Data, Marker>(this Data data) =>
		new Marked<Data, Marker>(data);

	public static IMarked<Data, Marker> mark<Data, Marker>(this Data data, in Marker marker) =>
		data.mark<Data, Marker>();
}
