using UnityEngine;

public class MoveObject : MonoBehaviour {

	public float min = 0.01f;
	public float max = 0.1f;
	
	private float x;

	// Use this for initialization
	void Start () {
		x = Random.Range(min,max);
	}
	
	// Update is called once per frame
	void Update () {
		// The step is per frame and scaled by timeScale, so a higher game speed moves objects
		// faster. It is not scaled by deltaTime.
		transform.position -= new Vector3(x*Time.timeScale,0,0);
	}
}
