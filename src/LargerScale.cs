using UnityEngine;

public class LargerScale : MonoBehaviour {

	public string whatAmIHitting=string.Empty;
	
	// The map's hit collider keeps the name of the state it is over
	void OnTriggerEnter(Collider other)
	{
		whatAmIHitting = other.name;
	}
}
