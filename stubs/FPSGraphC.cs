// Stand-in for the FPS Graph plug-in: measures the real time of each frame and prints the figures
// instead of drawing a graph.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

public class FPSGraphC : MonoBehaviour
{
	List<double> frames = new List<double> ();
	Stopwatch watch = new Stopwatch ();

	void Update ()
	{
		if (watch.IsRunning)
			frames.Add (watch.Elapsed.TotalSeconds);
		watch.Restart ();
	}

	public void showPerformance ()
	{
		if (frames.Count == 0)
			return;
		print (string.Format ("performance: {0} frames, average {1:F1} fps, slowest {2:F1} fps, fastest {3:F1} fps",
			frames.Count, frames.Count / frames.Sum (), 1 / frames.Max (), 1 / frames.Min ()));
	}
}
