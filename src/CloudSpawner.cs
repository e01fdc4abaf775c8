/*
 * Every 3 seconds from start, clones a random prefab from objects at this object's position,
 * shifted up to 15 up or down and 0 to 29 whole units in z.
 */
using UnityEngine;

public class CloudSpawner : MonoBehaviour {
	
	public Transform[] objects;
	
	private float spawnSpeedMin;
	private float spawnSpeedMax;

	private float height = 15;
	private float depth = 30;
	
	private float spawnRate = 3f;
	
	void Start() {
		InvokeRepeating("Spawn", 0, spawnRate);
	}

	void Spawn() {
		Vector3 randomPos = new Vector3(transform.position.x, transform.position.y + Random.Range(-height, height),transform.position.z+Random.Range(0,30));		
		Instantiate(objects[Random.Range(0,objects.Length)], randomPos, transform.rotation);
	}
	
}
