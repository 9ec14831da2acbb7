using UnityEngine;

public class KilleMeIfNotIOS : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Destroys the host GameObject on its first Start.
		Destroy (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
