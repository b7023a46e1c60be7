/*
 * Moves its parent vertically at one unit per second while the player lives and spins itself.
 * Touching the player adds a point, plays the pickup clip and destroys the parent; any other
 * trigger reverses direction.
 */
using UnityEngine;

public class Coleccionable_spin : MonoBehaviour {

	private float mov_vertical = 1;

	void OnTriggerEnter(Collider col){
		if(col.gameObject.name == "FlappyFez"){
			Controlador.Score++;

			col.gameObject.GetComponent<Personaje>().sonidos.clip = col.gameObject.GetComponent<Personaje>().get_sonido;
			col.gameObject.GetComponent<Personaje>().sonidos.Play();

			Destroy(transform.parent.gameObject);
		}else{
			mov_vertical = (mov_vertical>0)?-1:1;
		}

	}
	void Update(){
		if(!GameObject.Find("FlappyFez").GetComponent<Personaje>().muerto){
			transform.parent.transform.Translate(Vector3.up * mov_vertical * Time.deltaTime);
		}

		transform.Rotate(Vector3.up, 0.5f);
		transform.Rotate(Vector3.forward, 0.5f);
		transform.Rotate(Vector3.right, 0.5f);
	}
}
