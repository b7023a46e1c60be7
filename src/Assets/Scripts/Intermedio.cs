using UnityEngine;

public class Intermedio : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Loads scene 1 after five seconds; Invoke runs on scaled time, so it waits while
		// timeScale is 0.
		Invoke("Cambiar_lvl", 5);
	}
	

	void Cambiar_lvl(){
		Application.LoadLevel(1);
	}
}
