/*
 * Drives a new Game through text commands (wait, touch, key, send, look) and checks the text each
 * call returns along with the GameManager state for the menu screens. The tests cover reaching the
 * title, going through mode select and the countdown into play, opening the ranking, finding the
 * current leaderboard by name, and quitting on Escape.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartReachesTitleWithItsTwoMenuZombies ()
	{
		Game game = new Game ();
		// Three seconds lets the start sequence reach Title before look prints the scene.
		string output = game.Do ("wait 3", "look");
		Assert.Equal (GameManager.State.Title, game.Manager.state);
		Assert.Contains ("zombie GameStart Zomb_Idle1", output);
		Assert.Contains ("zombie Ranking Zomb_Idle1", output);
		Assert.Contains ("Play Games: signed in", output);
		Assert.Contains ("ads: banner shown", output);
		Assert.Contains ("ads: interstitial requested", output);
	}
	[Fact]
	public void TouchesLeadFromTitleThroughModeSelectAndCountdownToPlaying ()
	{
		Game game = new Game ();
		// A touch at 10 10 hits neither menu zombie, so the state stays at Title.
		game.Do ("wait 3", "touch 10 10");
		Assert.Equal (GameManager.State.Title, game.Manager.state);
		// The touch at 234 203 lands on the GameStart zombie, which flies back before mode select
		// appears.
		Assert.Contains ("zombie GameStart Zomb_Flyback", game.Do ("touch 234 203", "look"));
		string output = game.Do ("wait 3", "look");
		Assert.Equal (GameManager.State.ModeSelect, game.Manager.state);
		Assert.Contains ("zombie TimeAttack", output);
		Assert.Contains ("zombie KillCount", output);
		Assert.Contains ("zombie QuickShot", output);
		// The touch at 400 203 picks the KillCount mode checked below. Two seconds later the
		// countdown is still running, and three more seconds reach Playing.
		output = game.Do ("touch 400 203", "wait 2");
		Assert.Equal (GameManager.State.CountDown, game.Manager.state);
		output += game.Do ("wait 3");
		Assert.Equal (GameManager.State.Playing, game.Manager.state);
		Assert.Equal (GameManager.GameMode.KillCount, game.Manager.gamemode);
		// The voice lines must come in this order with only whitespace between them.
		Assert.Matches ("sound three\\s+sound two\\s+sound one\\s+sound go", output);
	}

	[Fact]
	public void RankingShowsTheLeaderboardWhenSignedInAndSignsInOtherwise ()
	{
		Game game = new Game ();
		game.Do ("wait 3");
		// The touch at 566 203 hits the Ranking zombie. While signed in, it opens the
		// leaderboards, shows a video ad and plays the zombie's shot animation.
		string output = game.Do ("touch 566 203", "look");
		Assert.Contains ("Play Games: leaderboards UI", output);
		Assert.Contains ("ads: video ad shown", output);
		Assert.Contains ("zombie Ranking Zomb_Shot1", output);
		Assert.True (game.Get<UnityAdDisplay> ("UnityAdDisplay").view);
		// Once signed out, the same touch signs in again and opens no leaderboard.
		output = game.Do ("send GooglePlayLeaderBoard SignOut", "touch 566 203");
		Assert.Contains ("Play Games: signed in", output);
		Assert.DoesNotContain ("leaderboards UI", output);
	}

	[Fact]
	public void CurrentLeaderboardIsFoundByNameAndAnUnknownNameShowsNothing ()
	{
		Game game = new Game ();
		// The default current leaderboard is TimeAttack, and it can be shown without leaving the
		// start screen.
		Assert.Contains ("leaderboard UI leaderboard-TimeAttack", game.Do ("send GooglePlayLeaderBoard ShowCurrentLeaderBoard"));
		// An unknown name logs an error and opens no leaderboard UI.
		game.Get<GooglePlayLeaderBoard> ("GooglePlayLeaderBoard").currentLeaderBoard = "Unknown";
		string output = game.Do ("send GooglePlayLeaderBoard ShowCurrentLeaderBoard");
		Assert.Contains ("error:", output);
		Assert.DoesNotContain ("leaderboard UI", output);
	}

	[Fact]
	public void EscapeQuits ()
	{
		Game game = new Game ();
		Assert.Contains ("quit", game.Do ("wait 1", "key Escape"));
		Assert.True (Application.quit);
	}
}
