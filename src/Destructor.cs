/*
 * Destroys the parent object once this object passes below x = -25.
 */
using UnityEngine;

public class Destructor : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
		if(transform.position.x<-25)
			DestroyIt();
	}
	
	void DestroyIt()
	{
		Destroy(transform.parent.gameObject);
	}
}
