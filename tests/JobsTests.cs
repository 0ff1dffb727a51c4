using UnityEngine;
using Xunit;

// One scene for the whole run, as in one session of the app; the tests of this class run in one sequence.
public class JobsTests
{
	static JobsTests()
	{
		Scene.Build("http://127.0.0.1:9/phphandler.php");
	}

	static OfferingApp_iPhone App => GameObject.Find("OfferingApp_iPhone").GetComponent<OfferingApp_iPhone>();

	[Fact]
	public void TapOnTheStateUnderTheHitColliderPicksIt()
	{
		Scene.Input("Hover|Texas");
		Scene.Input("Tap|Texas");
		Assert.Equal("Texas", App.ChoosenState);
		Scene.Input("Tap|Ohio");
		Assert.Equal("Texas", App.ChoosenState);
	}
}
