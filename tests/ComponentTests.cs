/*
 * Each test builds the example scene afresh in its own temporary folder through Game, types host
 * commands with Do, then checks component fields, transforms or printed output. Expected numbers
 * assume a 0.02-second frame, and one test sets Input.gyro.attitude and calls Engine.Frame
 * directly to control a single frame.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	[Fact]
	public void SensorValuePushesTheTiltToItsUserAndFallsBackWhenATemporaryUserGoes ()
	{
		Game game = new Game ();
		SensorUser user = game.Get<SensorUser> ("SensorUser"), temporary = game.Get<SensorUser> ("TempSensorUser");
		game.Do ("wait 1.5", "tilt 16 0 0");
		Assert.Equal (16, game.Get<SensorValue> ("SensorValue").pitchAngle, 2);
		Assert.Equal (0.5f, user.input_Pitch, 3);
		// The temporary user reads angles: past 45 degrees from the pose it was handed in at, they auto-rotate.
		game.Do ("send TempSensorUser Use", "tilt 70 0 0");
		// While the temporary user holds the sensor, the first user is fed nothing; after Drop it
		// gets the value the temporary one had.
		Assert.Equal (0, user.input_Pitch);
		Assert.Equal (54 / 45f * 40 * 0.02f, temporary.input_Pitch, 3);
		game.Do ("send TempSensorUser Drop", "wait 0.1");
		Assert.Equal (54 / 45f * 40 * 0.02f, user.input_Pitch, 3);
		game.Do ("tilt 70 0 30");
		// Adding 30 degrees of roll to the 70-degree pitch leaves the target with x at 0 and z
		// away from 0.
		Assert.Equal (0, game.Get<Transform> ("SensorTarget").eulerAngles.x, 3);
		Assert.NotEqual (0, game.Get<Transform> ("SensorTarget").eulerAngles.z, 3);
	}

	[Fact]
	public void SensorControllerReadsGravityWithDeadZoneSensitivityClampAndDefault ()
	{
		Game game = new Game ();
		SensorController controller = game.Get<SensorController> ("SensorController");
		game.Do ("wait 0.1", "tilt 0.5 0 0");
		Assert.Equal (0, controller.pitchValue);
		game.Do ("tilt 10 0 0");
		// Worked: sin 10° ≈ 0.1736, less the 0.01 dead zone, times 4, negated, gives about -0.654.
		Assert.Equal (-((float)System.Math.Sin (10 * Mathf.Deg2Rad) - 0.01f) * 4, controller.pitchValue, 3);
		game.Do ("send SensorController SetDefault");
		Assert.Equal (0, controller.pitchValue);
		game.Do ("tilt 40 0 0");
		Assert.Equal (-1, controller.pitchValue);
		// Below the threshold the angle is the rotation rate; past it, auto-rotate.
		Input.gyro.attitude = Quaternion.Euler (40, 0, 5);
		Engine.Frame ();
		// Worked: a 5-degree roll change in one 0.02-second frame is 0.0873 / 0.02 ≈ 4.36 radians
		// per second.
		Assert.Equal (5 * Mathf.Deg2Rad / 0.02f, controller.rollAngle, 2);
		game.Do ("tilt 40 0 60");
		Assert.Equal ((Mathf.Abs (Input.gyro.gravity.x) - 0.01f - 0.3f) * 10 * 0.02f, Mathf.Abs (controller.rollAngle), 3);
	}

	[Fact]
	public void RightClicksSaveTheNextFreeScreenshots ()
	{
		Game game = new Game ();
		// Each right click writes the next unused file name, so the first click writes file1.png
		// and the second writes file2.png.
		string output = game.Do ("mouse 1", "mouse 1");
		Assert.Contains ("Screenshot/file2.png", output);
		Assert.True (File.Exists (Path.Combine (game.folder, "Assets", "Screenshot", "file1.png")));
		Assert.True (File.Exists (Path.Combine (game.folder, "Assets", "Screenshot", "file2.png")));
	}

	[Fact]
	public void NavWalkWalksToItsNextPoint ()
	{
		Game game = new Game ();
		game.Do ("wait 1");
		Assert.Equal (-6.5f, game.Get<Transform> ("Walker").position.z, 2);
		Assert.Contains ("position = (-20.0, 0.0, 0.0)", game.Do ("wait 3", "inspect Walker"));
	}

	[Fact]
	public void EzPointerInsertsPrimitivesPrefabsAndEmptiesAndDrawsItsGizmos ()
	{
		Game game = new Game ();
		Transform pointer = game.Get<Transform> ("EzPointer");
		EzPointer ez = pointer.GetComponent<EzPointer> ();
		string output = game.Do ("insert -40 0 -5", "shift on", "insert -38 0 -5", "shift off", "send EzPointer OnDrawGizmos", "send EzPointer OnDrawGizmosSelected");
		// The shift-held insert is parented to the first cube, which hangs under the pointer 1
		// unit up, is scaled 2 tall and is turned 45 degrees.
		Transform[] cubes = Engine.Objects.Where (o => o.name == "Cube" && o.tag == "RoadPoint").Select (o => o.transform).ToArray ();
		Assert.Equal (pointer, cubes [0].parent);
		Assert.Equal (cubes [0], cubes [1].parent);
		Assert.Equal (1, cubes [0].position.y, 3);
		Assert.Equal (2, cubes [0].localScale.y, 3);
		Assert.Equal (45, cubes [0].eulerAngles.y, 2);
		Assert.Contains ("gizmo line (-40.0, 1.0, 10.0) to (-38.0, 1.0, 12.0)", output);
		Assert.Contains ("gizmo line (-40.0, 1.0, -5.0) to (-40.0, 0.0, -5.0)", output);
		// With primitives off, a clone of the prefab is inserted, and with no prefab, an empty
		// object named Insert is inserted.
		ez.usePrimitive = false;
		game.Do ("insert -36 0 -5");
		Assert.Equal (pointer, Engine.Objects.Single (o => o.name == "Marker(Clone)").transform.parent);
		ez.insertPrefab = null;
		game.Do ("insert -34 0 -5");
		Assert.Equal (pointer, Engine.Objects.Single (o => o.name == "Insert").transform.parent);
	}

	[Fact]
	public void PerformanceExampleBuildsItsCubesAndShowsTheFiguresAfterFourSeconds ()
	{
		Game game = new Game (perf: true);
		Assert.DoesNotContain ("performance", game.Do ("wait 3.9"));
		// 18 cubed is 5832 cubes without a BoxCollider, while the figures only print once four
		// seconds have passed.
		Assert.Equal (18 * 18 * 18, Engine.Objects.Count (o => o.name.StartsWith ("cube") && o.GetComponent<BoxCollider> () == null));
		Assert.Contains ("performance:", game.Do ("wait 0.2"));
	}
}
