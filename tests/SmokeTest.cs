using Xunit;
public class SmokeTest : GameTest
{
	[Fact]
	public void Starts()
	{
		Boot();
		Do("wait 12");
		Assert.Contains("== Tutorial", Look());
	}
}
