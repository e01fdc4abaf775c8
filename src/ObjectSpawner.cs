/*
 * Between StartSpawning and StopSpawning, clones a random prefab from objects every 4.5 seconds at
 * this object's x and z, with y shifted up to 15 either way.
 */
using UnityEngine;

public class ObjectSpawner : MonoBehaviour {
	
		public static ObjectSpawner SP;
					
		public Transform[] objects;
		
		private float spawnSpeedMin;
		private float spawnSpeedMax;

		private float height = 15;
		
		private float spawnRate = 4.5f;

		void Start () {
		SP = this;
		}
		
		public void StartSpawning()
		{
			InvokeRepeating("SpawnObjects",0,spawnRate);
		}
		
		public void StopSpawning()
		{
			CancelInvoke("SpawnObjects");
		}
		
		void SpawnObjects() {
			Vector3 randomPos = new Vector3(transform.position.x, transform.position.y + Random.Range(-height, height),transform.position.z);

			int rand = Random.Range(0,objects.Length);
			
			// In Wii mode index 3 becomes 0, and 1 or 2 become 0 when the roll lands on 51 to 99,
			// 49 chances in 100.
			if(Menu.SP.WiiMove)
			{
				if(rand==3)
					rand = 0;
				else
				if(rand==1 ||rand==2)
				{
					if(Random.Range(0,100)>50)
						rand=0;
				}

			}
			
			Instantiate(objects[rand], randomPos, transform.rotation);
		}
		
}
