/*
 * Removes its object half a second after it starts.
 */
using UnityEngine;

public class Destroy_fez : MonoBehaviour {

	void Start(){
		Invoke("Destruir",0.5f);
	}

	void Destruir(){
		Destroy(this.gameObject);
	}
	
	void Update () {
	}
}
