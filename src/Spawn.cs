/*
 * Keeps up to 30 zombies alive once StartSpawn enables it. Each frame it adds one at a random
 * child spawn point and drops one entry for a destroyed zombie.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Spawn : MonoBehaviour {

	List<Transform> spawnPoints = new List<Transform>();
	List<GameObject> zombieList = new List<GameObject>();

	public List<GameObject> femaleZombieList;
	public List<GameObject> maleZombieList;
	public List<Zombie> prefabList;

	void Awake () {
		// Only direct child transforms become spawn points.
		spawnPoints.AddRange (transform.OfType<Transform>());
		enabled = false;
	}

	void Update () {
		if (zombieList.Count < 30) {
			Vector3 pos = GetRandomSpawn ();
			// One spawn per frame while under the cap, placed one unit above the point so it does
			// not start inside the ground.
			zombieList.Add((GameObject)Instantiate (GetRandomZombie ().gameObject, pos + Vector3.up, Quaternion.identity));
		}
		// Destroyed objects compare equal to null in Unity, so this removes at most one dead entry
		// per frame.
		zombieList.Remove (zombieList.Find (z => z == null));
	}

	public void StopSpawn(){
		zombieList.ForEach (z => {
			Destroy (z);
					});
		enabled = false;
	}

	public void StartSpawn(){
		enabled = true;
	}


	public Zombie GetRandomZombie(){
		// The upper bound of the integer Range is exclusive, so every prefab index can be picked.
		return prefabList[Random.Range(0, prefabList.Count)];
	}
	public Vector3 GetRandomSpawn(){
		return spawnPoints [Random.Range (0, spawnPoints.Count)].position;
	}
}
