using Xunit;

/// <summary>Gold amounts: arithmetic, the number conversion the shop uses, and the unit format.</summary>
public class BasicValueTests
{
	[Fact]
	public void ArithmeticAndUnits()
	{
		BasicValue gold = new BasicValue(1500);
		gold += new BasicValue(500);
		Assert.Equal(2000, gold.GetDouble());
		Assert.True(gold > (BasicValue)0);
		BasicValue fromNumber = 1234567.0;
		Assert.Equal("1.23M", fromNumber.ToString());
	}
}
