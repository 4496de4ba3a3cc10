using Xunit;

public class SmokeTests
{
	[Fact]
	public void EngineObjectKeepsName()
	{
		var o = new UnityEngine.Object { name = "x" };
		Assert.Equal("x", o.name);
	}
}
