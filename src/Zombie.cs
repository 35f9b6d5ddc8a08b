/*
 * Drives a zombie that walks along the waypoint list from its Pathfinding base toward random
 * goals, switching between movement and hit states. A hit is routed by body-part tag into a state
 * change, which plays a "Zomb_"-prefixed animation, plays a sound after 0.1 seconds and, for
 * non-lethal hits, returns to Walk once the clip ends. A head hit is final: it plays one of three
 * death clips and destroys the object after three seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Zombie : Pathfinding
{
    string Crawl = "Crawl";
    string Shot1 = "Shot1";
    string Shot2 = "Shot2";
    string Die1 = "Die1";
    string Die2 = "Die2";
    string Die3 = "Die3";
    string Run = "Run";
    string Walk = "Walk";
    string Flyback = "Flyback";
    string GetUp = "GetUp";
    string Idle1 = "Idle1";

    Vector3 goal;	

    CharacterController cc;

    public float rotSpeed = 10f;
    public float walkSpeed = 2f;

    public enum State {
        Idle,
        Walk,
        Run,
        Crawl,
        HeadHit,
        LegHit,
        BodyHit,
        ArmHit
    }

    State state = State.Idle;
    string _currentName;

    public AudioClip head;
    public AudioClip body;
    public AudioClip arm;
    public AudioClip leg;

    public bool isIdle = false;

    /// <summary>
    /// Only the suffix is stored; reading adds the prefix, so Play(Walk) plays the clip
    /// "Zomb_Walk".
    /// </summary>
    string currentName {
        get {
            return "Zomb_" + _currentName;
        }
        set {
            _currentName = value;
        }
    }
    
    AnimationState current {
        get {
            return animation[currentName];
        }
    }

    /// <summary>
    /// Multiplies walkSpeed: 2 when running, 0.2 when crawling, 1 otherwise.
    /// </summary>
    float SpeedRate{
        get{
            if(state == State.Run)
                return 2;
            if(state == State.Crawl)
                return 0.2f;
            return 1;
        }
    }



    public bool isDead {
        get {return state == State.HeadHit;}
    }

    bool isLook = false;

	// Use this for initialization
	void Start () {
        cc = GetComponent<CharacterController>();
        goal = GoalList.GetRandomGoal();

        if(isIdle)
            StateChange(State.Idle);
        else
            StateChange(State.Walk);
	}
	
	// Update is called once per frame
	void Update () {
        // Idle zombies neither path nor move.
        if(state == State.Idle)
            return;
        // With no waypoints left, a goal closer than 3 units is swapped for a new random one, a
        // path is requested and movement waits for the next frame.
        if (Path.Count < 1)
        {
            if (Vector3.Distance(transform.position, goal) < 3)
            {
                goal = GoalList.GetRandomGoal();
            }
            FindPath(transform.position, goal);
            return;
        }

        if (transform.position.y < -1)
            Destroy(gameObject);
        // Hit states fall through with no movement, so the zombie stands while the hit clip plays.
        switch (state) {
            case State.Walk:
                Moving();
                break;
            case State.Crawl:
                Moving();
                break;
            case State.Run:
                Moving();
                break;
        }
	}

    void Moving()
    {
        Vector3 waypoint = Path[0];
        Vector3 goalDir = waypoint;
        // Levelling the target height makes LookAt turn the zombie only around the vertical axis.
        goalDir.y = transform.position.y;

        transform.LookAt(goalDir);

        Vector3 newMove = waypoint - transform.position;
        // SimpleMove applies gravity and takes a speed per second; with walkSpeed 2 and Run the
        // vector has length 2 * 2 = 4.
        cc.SimpleMove(newMove.normalized * walkSpeed * SpeedRate);
        // A waypoint counts as reached within 2 units and is dropped, so the next frame steers to
        // the following one.
        if (Vector3.Distance(waypoint, transform.position) < 2f)
        {
            Path.RemoveAt(0);
        }
    }

    void CrossFade(string name) 
    {
        currentName = name;
        animation.CrossFade(currentName, 0.5f);
    }

    /// <summary>
    /// The wrap mode is set on the Animation component; WaitToCoroutine later reads it to decide
    /// how long to wait.
    /// </summary>
    void CrossFade(string name, WrapMode wm) 
    {
        currentName = name;
        animation.wrapMode = wm;
        animation.CrossFade(currentName, 0.5f);
    }

    void Play(string name)
    {
        currentName = name;
        animation.Play(currentName);
    }

    void Play(string name, WrapMode wm)
    {
        currentName = name;
        animation.wrapMode = wm;
        animation.Play(currentName);
    }

    public void FlyBack() 
    {
        Play(Flyback, WrapMode.Once);
    }

    public void Hit()
    {
        Play(Shot1, WrapMode.Once);
    }

    /// <summary>
    /// Tags other than Head, Arm, Leg and Body are ignored.
    /// </summary>
    public void Hit(string tag)
    {
        switch (tag)
        {
            case "Head":
                StateChange(State.HeadHit);
                break;
            case "Arm":
                StateChange(State.ArmHit);
                break;
            case "Leg":
                StateChange(State.LegHit);
                break;
            case "Body":
                StateChange(State.BodyHit);
                break;
        }
    }

    void StateChange(State newState) 
    {
        // HeadHit is terminal, so later hits and pending WaitTo calls cannot revive a dead zombie.
        if (state == State.HeadHit)
            return;

        state = newState;

        switch (state) {
            case State.HeadHit:
                // Random.Range with ints excludes the upper bound, so ran is 0, 1 or 2, choosing
                // among the three death clips.
                int ran = Random.Range(0, 3);
                if (ran == 0)
                    Play(Die1, WrapMode.Once);
                else if (ran == 1)
                    Play(Die2, WrapMode.Once);
                else
                    Play(Die3, WrapMode.Once);
                PlaySound(head);
                Destroy(gameObject, 3);
                break;

            case State.ArmHit:
                Play(Shot1, WrapMode.Once);
                PlaySound(arm);
                // Every non-lethal hit returns to Walk, whatever state came before it.
                WaitTo(State.Walk);
                break;
            case State.LegHit:
                Play(Shot1, WrapMode.Once);
                PlaySound(leg);
                WaitTo(State.Walk);
                break;
            case State.BodyHit:
                Play(Shot1, WrapMode.Once);
                PlaySound(body);
                WaitTo(State.Walk);
                break;
            case State.Idle:
                CrossFade(Idle1, WrapMode.Loop);
                break;
            case State.Run:
                CrossFade(Run, WrapMode.Loop);
                break;
            case State.Walk:
                CrossFade(Walk, WrapMode.Loop);
                break;
            case State.Crawl:
                CrossFade(Crawl, WrapMode.Loop);
                break;
        }
    }

    void PlaySound(AudioClip clip)
    {
        StartCoroutine(DelaySound(clip));
    }

    /// <summary>
    /// The clip plays 0.1 seconds after the hit through NGUITools.PlaySound.
    /// </summary>
    IEnumerator DelaySound(AudioClip clip)
    {
        yield return new WaitForSeconds(0.1f);
        NGUITools.PlaySound(clip);
    }

    void WaitTo(State nextState) 
    {
		StartCoroutine(WaitToCoroutine(nextState));
	}
	
	/// <summary>
	/// Waits the full current clip when its wrap mode is Once, else 0.1 seconds, then changes
	/// state.
	/// </summary>
	IEnumerator WaitToCoroutine(State nextState) {
		float length = 0.1f;
        if (animation.wrapMode == WrapMode.Once)
            length = animation[currentName].length;
		yield return new WaitForSeconds(length);	
		StateChange(nextState);
	}

    void ToIdle(string name, float delay)
    {
        StartCoroutine(IEnumToIdle(name, delay));
    }

    /// <summary>
    /// The wait length comes from the named clip with the "Zomb_" prefix added, not from the delay
    /// argument.
    /// </summary>
    IEnumerator IEnumToIdle(string name, float delay)
    {
        yield return new WaitForSeconds(animation["Zomb_" + name].length);
        StateChange(State.Idle);
    }

    IEnumerator ToWalk(string name) 
    {
        yield return new WaitForSeconds(animation["Zomb_" + name].length);
        StateChange(State.Walk);
    }
}
