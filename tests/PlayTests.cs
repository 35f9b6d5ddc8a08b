/*
 * Plays rounds in each mode and checks shooting, pausing and the scope through output text, UI
 * labels, zombie animations and camera state. Spawned collects the zombies in play sorted by
 * depth. With an untilted rig, index 0 is in the sights. A tilt command turns the rig away from
 * it: a small tilt hits the body and a large one hits nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	static Zombie[] Spawned ()
	{
		// Only active, untagged objects that have a Zombie component count. Sorting by z ascending
		// puts the nearest zombie first.
		return Engine.Objects.Where (o => o.activeInHierarchy && o.tag == "Untagged").Select (o => o.GetComponent<Zombie> ())
			.Where (z => z != null).OrderBy (z => z.transform.position.z).ToArray ();
	}

	[Fact]
	public void HeadShotCountsAKillAndTheZombieGoes ()
	{
		Game game = new Game ();
		game.Play ("TimeAttack");
		// A TimeAttack round starts with 30 walking zombies.
		Assert.Equal (30, Spawned ().Length);
		Assert.All (Spawned (), z => Assert.Equal ("Zomb_Walk", z.animation.playing));
		Zombie nearest = Spawned () [0];
		Transform rig = game.Get<Transform> ("Player");
		Quaternion aim = rig.localRotation;
		// Releasing Fire shoots. One second later both labels show the kill, one of the ten a
		// round needs.
		string output = game.Do ("release Fire", "wait 1", "look");
		Assert.Contains ("label KillMessage: Kill+1", output);
		Assert.Contains ("label KillLabel: 1 / 10", output);
		Assert.True (nearest.isDead);
		// The shot's shake is over and the rig is back where it was.
		Assert.Equal (aim, rig.localRotation);
		game.Do ("wait 2");
		// Two more seconds and the dead zombie is destroyed, which Unity's bool conversion reports
		// as false.
		Assert.False (nearest);
	}

	[Fact]
	public void BodyShotIsAMissAndTheZombieWalksAgain ()
	{
		Game game = new Game ();
		game.Play ("KillCount");
		Zombie nearest = Spawned () [0];
		// A two-degree tilt moves the shot onto the body. That is a miss costing a second, and the
		// zombie plays its hit animation, then walks again after 1.5 s.
		string output = game.Do ("tilt 2 0 0", "release Fire", "look");
		Assert.Contains ("label PenaltyMessage: time-1", output);
		Assert.DoesNotContain ("Kill+", output);
		Assert.Equal ("Zomb_Shot1", nearest.animation.playing);
		game.Do ("wait 1.5");
		Assert.Equal ("Zomb_Walk", nearest.animation.playing);
	}

	[Fact]
	public void ShotsAtNothingOrAtADeadZombieRaiseNeither ()
	{
		Game game = new Game ();
		game.Play ("QuickShot");
		// Turning 90 degrees aims at empty space: the shot sounds, but there is neither a kill nor
		// a penalty.
		string output = game.Do ("tilt 0 90 0", "release Fire", "look");
		Assert.Contains ("sound shot", output);
		Assert.DoesNotContain ("Kill+", output);
		Assert.DoesNotContain ("time-1", output);
		// Back on target, the first shot kills. The second, half a second later, hits the dead
		// zombie and counts nothing, so the kill label stays 1 and no penalty shows.
		game.Do ("tilt 0 0 0", "wait 0.5", "release Fire", "wait 0.5", "release Fire");
		Assert.Equal ("1", game.Manager.killLabel.text);
		Assert.False (game.Manager.penaltyMessage.gameObject.activeSelf);
	}

	[Fact]
	public void CountdownShotsDontCountAndLeavingForTheTitleStopsIt ()
	{
		Game game = new Game ();
		// A shot 1.7 s into the countdown sets the penalty text to time+1. Once play begins, the
		// clock still starts from 0, so that shot did not count.
		game.Do ("wait 3", "touch 234 203", "wait 3", "touch 150 203", "wait 1.7", "release Fire");
		Assert.Equal ("time+1", game.Manager.penaltyMessage.text);
		game.Do ("wait 3");
		Assert.Equal (GameManager.State.Playing, game.Manager.state);
		Assert.StartsWith ("0", game.Manager.timeLabel.text);
		// Restarting, then pausing and leaving for the title mid-countdown must end at Title
		// rather than letting the countdown carry on into Playing.
		game.Do ("send GameManager GameStart", "wait 1", "send GameManager ShowSuspendDialog", "send GameManager ToTitle", "wait 4");
		Assert.Equal (GameManager.State.Title, game.Manager.state);
	}

	[Fact]
	public void PauseHoldsTheClockUntilResumed ()
	{
		Game game = new Game ();
		game.Play ("QuickShot");
		// With the suspend dialog open, 20 seconds pass without the time label changing, and the
		// state stays Playing.
		game.Do ("send GameManager ShowSuspendDialog");
		string before = game.Manager.timeLabel.text;
		game.Do ("wait 20");
		Assert.Equal (before, game.Manager.timeLabel.text);
		Assert.Equal (GameManager.State.Playing, game.Manager.state);
		game.Do ("send GameManager CloseSuspendDialog", "wait 1");
		Assert.NotEqual (before, game.Manager.timeLabel.text);
	}

	[Fact]
	public void ScopeSwitchesTheCameraMasksAndGlidesTheCamera ()
	{
		Game game = new Game ();
		game.Play ("TimeAttack");
		// PlayerToAim moves the Zombie layer from the main camera's mask to the scope camera's.
		// AimToPlayer moves it back.
		string output = game.Do ("send Crane PlayerToAim", "look");
		Assert.Matches ("camera MainCamera .* sees Default\\s", output);
		Assert.Matches ("camera ScopeCamera .* sees Default, Zombie, Scope", output);
		output = game.Do ("send Crane AimToPlayer", "look");
		Assert.Matches ("camera MainCamera .* sees Default, Zombie\\s", output);
		Assert.Matches ("camera ScopeCamera .* sees Default, Scope", output);
		// Holding Scope glides the main camera to local z 1 within 0.2 s. Releasing returns it to
		// 0, checked to three decimal places.
		game.Do ("press Scope", "wait 0.2");
		Assert.Equal (1, Camera.main.transform.localPosition.z, 3);
		game.Do ("release Scope", "wait 0.2");
		Assert.Equal (0, Camera.main.transform.localPosition.z, 3);
	}
}
