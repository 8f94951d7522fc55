using Xunit;

public class SmokeTests
{
	[Fact]
	public void TimeLevelIsWonByTappingOnEachPlanet()
	{
		Game.Level(1, 1);
		Game.Wait(2.5f);
		for (int i = 0; i < 16; i++)
		{
			Game.TapOnPlanet();
		}
		Game.Wait(3f);
		Assert.Equal(ZaltevikGameManager.GAME_STATE.WON, ZaltevikGameManager.gameState);
		Assert.Equal(3, UnityEngine.PlayerPrefs.GetInt("WORLD1LEVEL1_NB_STAR"));
	}
}
