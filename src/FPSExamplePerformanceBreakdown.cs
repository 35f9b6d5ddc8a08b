using UnityEngine;
using System.Collections;

public class FPSExamplePerformanceBreakdown : MonoBehaviour {

	// All monstrous, Inefficient animated objects for example purposes.
	int animateCount = 6000;		// How many cubes to have jumping around
	
	/// <summary>
	/// Awake starts the delay before Start spawns the cubes, so the 4 s count includes the spawn
	/// time.
	/// </summary>
	void Awake(){
		// Starts the graph to show after four seconds
		StartCoroutine(showGraph(4f));
	}
	
	void Start(){
		int count = 0;
		GameObject ampCube;	// Ampphetimized cube
		Vector3 pos;
		
		// Cube root of animateCount per axis: 6000 gives about 18.17, rounded to 18, so 18 * 18 *
		// 18 = 5832 cubes, 3 units apart.
		for(int i = 0; i < System.Convert.ToInt32(Mathf.Pow(animateCount*1f,1f/3f)); i ++){			
			// Height
			for(int j = 0; j < System.Convert.ToInt32(Mathf.Pow(animateCount*1f,1f/3f)); j ++){
				
				// Length
				for(int u = 0; u < System.Convert.ToInt32(Mathf.Pow(animateCount*1f,1f/3f)); u ++){
					
					// Spawn object
					ampCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
					
					// Remove collider
					Destroy(ampCube.GetComponent(typeof(BoxCollider)));
					
					// Put it in place
					pos = new Vector3(i*3, j*3, u*3);
					ampCube.transform.position = pos;
					
					// Name it
					ampCube.name = "cube" + count;
					count++;
				}
			}
		}
	}
	
	IEnumerator showGraph(float delayTime){
		yield return new WaitForSeconds(delayTime);
		
		// Accesses the fpsGraph script on this object to start the graph.
		FPSGraphC fpsGraph = gameObject.GetComponent(typeof(FPSGraphC)) as FPSGraphC;
		// Needs an FPSGraphC on the same object; without it this call throws.
		fpsGraph.showPerformance();
	}
	
}
