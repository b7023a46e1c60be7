using UnityEngine;

public class MainMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// These scene indices must match the build order: 3 for UpArrow, 2 for C.
		if(Input.GetKeyDown(KeyCode.UpArrow)){
			Application.LoadLevel(3);
		}
		if(Input.GetKeyDown(KeyCode.C)){
			Application.LoadLevel(2);
		}
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}
	}
}
