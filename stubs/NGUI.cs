// Stand-in for the NGUI plug-in: labels, tweeners that run their factor from 0 to 1 when played,
// and NGUITools.PlaySound, which prints "sound NAME".
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public float alpha = 1;
}

public class UITweener : MonoBehaviour
{
	const float duration = 1;
	public float tweenFactor;
	bool playing;

	public void ResetToBeginning () { tweenFactor = 0; }
	public void PlayForward () { playing = true; }

	void Update ()
	{
		if (playing) {
			tweenFactor = Mathf.Clamp (tweenFactor + Time.deltaTime / duration, 0, 1);
			playing = tweenFactor < 1;
		}
	}
}

public class TweenAlpha : UITweener { }
public class TweenColor : UITweener { }
public class TweenPosition : UITweener { }

public static class NGUITools
{
	public static void PlaySound (AudioClip clip)
	{
		if (clip != null)
			Console.WriteLine ("sound " + clip.name);
	}
}
