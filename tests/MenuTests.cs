using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartReachesTitleWithItsTwoMenuZombies ()
	{
		Game game = new Game ();
		string output = game.Do ("wait 3", "look");
		Assert.Equal (GameManager.State.Title, game.Manager.state);
		Assert.Contains ("zombie GameStart Zomb_Idle1", output);
		Assert.Contains ("zombie Ranking Zomb_Idle1", output);
		Assert.Contains ("Play Games: signed in", output);
		Assert.Contains ("ads: banner shown", output);
		Assert.Contains ("ads: interstitial requested", output);
	}
}
