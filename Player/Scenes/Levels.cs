// Scene builders: filled in by their issues.
public static class Levels
{
	public static void Register() { }
}
