// Scene builders: filled in by their issues.
public static class ShopScenes
{
	public static void Register() { }
}
