/*
 * Plays whole rounds to the result screen and checks the three-place ranking table, the new-record
 * message, the sounds, the leaderboard report, saved scores and the interstitial ads. The
 * TimeAttack and KillGame helpers skip touch input: they send GameStart straight to GameManager,
 * wait past the three-second countdown, send Kill and MissHit messages, then wait for the round to
 * end. Table joins the three ranking labels with spaces, and NewRecord tells whether the
 * new-record message is showing. One test opens a second Game on the first one's folder to show
 * the ranking survives a restart.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ResultTests
{
	[Fact]
	public void TimeAttackPlaysToItsResultAndTable ()
	{
		Game game = new Game ();
		game.Play ("TimeAttack");
		string output = "";
		// Ten kills end a TimeAttack round, and four seconds after each shot leaves time for the
		// result.
		for (int i = 0; i < 10; i++)
			output += game.Do ("release Fire", "wait 4");
		Assert.Equal (GameManager.State.Result, game.Manager.state);
		output += game.Do ("look");
		string time = game.Manager.No1Label.text;
		Assert.Matches ("^[0-9]+\\.[0-9][0-9]$", time);
		// The first result fills all three places with the same time.
		Assert.Equal (time + " " + time + " " + time, Table (game));
		Assert.Equal (time, game.Manager.timeLabel.text);
		Assert.Contains ("label NewRecordMessage: NEW RECORD!", output);
		Assert.Contains ("sound gameover", output);
		Assert.Contains ("sound highScore", output);
		// The reported score is the time without its decimal point, so 12.34 is reported as 1234.
		Assert.Contains ("score " + time.Replace (".", "") + " reported to leaderboard-TimeAttack", output);
		// The saved ranking holds three ints under the mode's name.
		Assert.Equal (3, PlayerPrefsElite.GetIntArray ("TimeAttack").Length);
		Assert.DoesNotContain ("quit", output);
	}

	/// <summary>From Title or a result, a TimeAttack game of ten kills after the given misses.</summary>
	static string TimeAttack (Game game, int misses)
	{
		// 3.1 s clears the three-second countdown so the messages that follow count.
		string output = game.Do ("send GameManager GameStart", "wait 3.1");
		for (int i = 0; i < misses; i++)
			output += game.Do ("send GameManager MissHit");
		for (int i = 0; i < 10; i++)
			output += game.Do ("send GameManager Kill");
		return output + game.Do ("wait 4.1");
	}

	[Fact]
	public void TimeAttackRecordsItsTimeUnderACommaLocale ()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Under de-DE the default decimal separator is a comma, yet the label must still use a
		// point. The finally block restores the caller's culture.
		CultureInfo.CurrentCulture = new CultureInfo ("de-DE");
		try {
			Game game = new Game ();
			game.Do ("wait 3");
			TimeAttack (game, 0);
			Assert.Equal (GameManager.State.Result, game.Manager.state);
			Assert.Matches ("^[0-9]+\\.[0-9][0-9]$", game.Manager.No1Label.text);
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	static string KillGame (Game game, string mode, int kills)
	{
		// Any mode name other than KillCount plays QuickShot.
		game.Manager.gamemode = mode == "KillCount" ? GameManager.GameMode.KillCount : GameManager.GameMode.QuickShot;
		string output = game.Do ("send GameManager GameStart", "wait 3.1");
		for (int i = 0; i < kills; i++)
			output += game.Do ("send GameManager Kill");
		// 40 s outlasts the clock in either kill mode, so the round ends at a result.
		return output + game.Do ("wait 40");
	}

	static string Table (Game game)
	{
		return game.Manager.No1Label.text + " " + game.Manager.No2Label.text + " " + game.Manager.No3Label.text;
	}

	static bool NewRecord (Game game) { return game.Manager.newRecordMessage.gameObject.activeSelf; }

	[Fact]
	public void TimeAttackKeepsTheThreeFastestAndATieIsANewRecord ()
	{
		Game game = new Game ();
		game.Do ("wait 3");
		TimeAttack (game, 0);
		string time = game.Manager.No1Label.text;
		Assert.True (NewRecord (game));
		Assert.Equal (time + " " + time + " " + time, Table (game));
		Assert.Matches ("^[0-9]+\\.[0-9][0-9]$", time);
		// The identical script gives the same time, and a tie counts as a new record. Two misses
		// give a slower time, which enters nothing.
		TimeAttack (game, 0);
		Assert.True (NewRecord (game));
		TimeAttack (game, 2);
		Assert.False (NewRecord (game));
		Assert.Equal (time + " " + time + " " + time, Table (game));
	}

	[Theory]
	[InlineData ("KillCount")]
	[InlineData ("QuickShot")]
	public void KillModesRankByKillsDescendingAcrossARestartAndATieIsNoNewRecord (string mode)
	{
		Game game = new Game ();
		game.Do ("wait 3");
		KillGame (game, mode, 2);
		Assert.True (NewRecord (game));
		// The new Game reads the saved ranking, so repeating 2 kills is a tie and no record. 3
		// kills is a record, and the 1-kill game drops off the table.
		game = new Game (game.folder);
		game.Do ("wait 3");
		KillGame (game, mode, 2);
		Assert.False (NewRecord (game));
		KillGame (game, mode, 3);
		Assert.True (NewRecord (game));
		KillGame (game, mode, 1);
		Assert.Equal ("3 2 2", Table (game));
	}

	[Fact]
	public void ClocksCountKillsAndMissesAndKillCountCountsDownAloud ()
	{
		Game game = new Game ();
		game.Do ("wait 3");
		game.Manager.gamemode = GameManager.GameMode.QuickShot;
		string output = game.Do ("send GameManager GameStart", "wait 3.1", "send GameManager Kill", "send GameManager MissHit", "send GameManager MissHit", "look");
		Assert.Contains ("label PlusTimeMessage: time+1", output);
		// 0.5 s played (each command runs 0.1 s), a second won by the kill and two lost by the misses.
		Assert.Equal ("8.50", game.Manager.timeLabel.text);
		game.Manager.gamemode = GameManager.GameMode.KillCount;
		// The clock runs out between these two waits, and its last five seconds are counted down
		// aloud.
		output = game.Do ("send GameManager GameStart", "wait 3.1", "send GameManager MissHit", "wait 28.5");
		Assert.Equal (GameManager.State.Playing, game.Manager.state);
		output += game.Do ("wait 0.4");
		Assert.Equal (GameManager.State.GameOver, game.Manager.state);
		Assert.Matches ("sound five\\s+sound four\\s+sound three\\s+sound two\\s+sound one", output);
	}

	[Fact]
	public void InterstitialShowsOnTheFirstResultAndEveryFifth ()
	{
		Game game = new Game ();
		game.Do ("wait 3");
		// Six TimeAttack rounds in a row, counting interstitials in each round's output: only the
		// first and fifth results show one.
		int[] shown = Enumerable.Range (0, 6).Select (i => Regex.Matches (TimeAttack (game, 0), "interstitial shown").Count).ToArray ();
		Assert.Equal (new[] { 1, 0, 0, 0, 1, 0 }, shown);
		Assert.False (Application.quit);
	}
}
