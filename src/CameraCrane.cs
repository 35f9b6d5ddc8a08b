/*
 * Moves the object this sits on between anchor transforms with iTween and switches which layers
 * two cameras render. The three one-shot moves (ToTitle, ToModeSelect, ToPLayer) start a 1.5 s
 * tween whose rotation completion calls a handler by name, and that handler raises the matching
 * public event. PlayerToAim and AimToPlayer instead set a flag that Update reads to re-target a
 * short tween every frame, so the crane follows aim or player even while they move. Each one-shot
 * move clears both flags so per-frame tracking doesn't override it.
 */
using UnityEngine;

public class CameraCrane : MonoBehaviour
{
	public Camera maincam;
	public Camera scopeCam;
	public Transform player;
	public Transform modeSelect;
	public Transform title;
	public Transform aim;
	/// <summary>
	/// At most one of these two flags is true: each aim method sets one and clears the other, and
	/// the one-shot moves clear both.
	/// </summary>
	bool isToAim;
	bool isToPlayer;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isToAim) {
			TweenCraneUpdate (aim, "FixAim", 0.2f);
		}
		if (isToPlayer) {
			TweenCraneUpdate (player, "FixPlayer", 0.2f);
		}
	}
	
	/// <summary>
	/// MoveUpdate and RotateUpdate are meant to be called every frame; each call eases from the
	/// current pose toward t's pose at that moment. The oncomplete name is looked up as a string on
	/// this object, so FixAim and FixPlayer must keep those exact names.
	/// </summary>
	void TweenCraneUpdate (Transform t, string onComplete, float time)
	{
		iTween.MoveUpdate (gameObject, iTween.Hash ("position", t.position, "time", time, "easeType", iTween.EaseType.easeOutQuad.ToString ()));
		iTween.RotateUpdate (gameObject, iTween.Hash ("rotation", t.rotation.eulerAngles, "time", time, "easeType", iTween.EaseType.easeOutQuad.ToString (), "oncomplete", onComplete));
	}
	
	/// <summary>
	/// MoveTo and RotateTo share one duration but use different easings, and only the rotation
	/// tween carries the callback, so the completion event fires when the rotation ends.
	/// </summary>
	void TweenCrane (Transform t, string onComplete, float time)
	{
		iTween.MoveTo (gameObject, iTween.Hash ("position", t.position, "time", time, "easeType", iTween.EaseType.easeInOutCubic.ToString ()));
		iTween.RotateTo (gameObject, iTween.Hash ("rotation", t.rotation.eulerAngles, "time", time, "easeType", iTween.EaseType.easeInBack.ToString (), "oncomplete", onComplete));
	}
	
	public event System.Action toPlayerComplete;
	
	void ToPlayerComplete ()
	{
		if (toPlayerComplete != null) {
			toPlayerComplete ();
		}
	}
	
	public event System.Action toModeSelectComplete;
	
	void ToModeSelectComplete ()
	{
		if (toModeSelectComplete != null) {
			toModeSelectComplete ();
		}
	}
	
	public event System.Action toTitleComplete;
	
	void ToTitleComplete ()
	{
		if (toTitleComplete != null) {
			toTitleComplete ();
		}
	}
	
	public void PlayerToAim ()
	{
		isToAim = true;
		isToPlayer = false;
		// While aiming, the main camera renders only Default, and the scope camera renders
		// Default, Zombie and Scope.
		maincam.cullingMask = 1 << layerDefault;
		scopeCam.cullingMask = 1 << layerDefault | 1 << layerZombie | 1 << layerScope;
	}
	
	/// <summary>
	/// These three layer indices are looked up by name on every access rather than cached.
	/// </summary>
	int layerDefault {
		get { return LayerMask.NameToLayer ("Default"); }
	}

	int layerZombie {
		get { return LayerMask.NameToLayer ("Zombie"); }
	}

	int layerScope {
		get { return LayerMask.NameToLayer ("Scope"); }
	}

	public void AimToPlayer ()
	{
		isToAim = false;
		isToPlayer = true;
		// Back at the player, zombies return to the main camera and leave the scope camera.
		maincam.cullingMask = 1 << layerDefault | 1 << layerZombie;
		scopeCam.cullingMask = 1 << layerDefault | 1 << layerScope;
	}
	
	/// <summary>
	/// This is the oncomplete target of the player tracking tween. It snaps the crane to its
	/// parent's origin with identity local rotation.
	/// </summary>
	public void FixPlayer ()
	{
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}
	
	public void FixAim ()
	{
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}
	
	public void ToPLayer ()
	{
		isToAim = false;
		isToPlayer = false;
		TweenCrane (player, "ToPlayerComplete", 1.5f);
	}
	
	public void ToModeSelect ()
	{
		isToAim = false;
		isToPlayer = false;
		TweenCrane (modeSelect, "ToModeSelectComplete", 1.5f);
	}
	
	public void ToTitle ()
	{
		isToAim = false;
		isToPlayer = false;
		TweenCrane (title, "ToTitleComplete", 1.5f);
	}

}
