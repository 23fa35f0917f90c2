using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void IntroLeadsToTheMainMenuInEnglish()
	{
		Host host = Play.ToMainMenu();
		string screen = host.Execute("show");
		Assert.Contains("label Play-Label: Play", screen);
		Assert.Empty(Engine.Errors);
	}
}
