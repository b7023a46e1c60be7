/*
 * Moves a block left at the shared static speed and destroys it beyond 20 units from the origin.
 * Special type 1 also drifts vertically and reverses on every collision; special type 2 spawns one
 * plain twin beside itself at start.
 */
using UnityEngine;

public class Mov_bloque : MonoBehaviour {

	/// <summary>
	/// Static, so every block, floor piece and collectible reads one value; Controlador resets it
	/// to -3 and sets 0 on death.
	/// </summary>
	public static float vel_movimiento = -3;
	private Transform pos_1;
	private Transform pos_2;

	public GameObject otro_cubo;

	private bool hacia_arriba;


	public int tipo_especial;
	public bool especial;

	void OnCollisionEnter(Collision col) {
		hacia_arriba = (hacia_arriba)? false : true;
	}

	// Use this for initialization
	void Start () {
		pos_1 = GameObject.Find("Punto_3").transform;
		pos_2 = GameObject.Find("Punto_4").transform;

		// Instanciar el otro cubo para sobreponerse
		if(especial == true && tipo_especial == 2){
			// The twin sits one collider width to the right, e.g. size 1 and scale 1.5 gives 1.5
			// units; clearing its flags stops it spawning another twin.
			GameObject cubo = Instantiate(otro_cubo, new Vector3(transform.position.x + GetComponent<BoxCollider>().size.x* transform.localScale.x, transform.position.y) , Quaternion.identity) as GameObject;
			cubo.GetComponent<Mov_bloque>().especial = false;
			cubo.GetComponent<Mov_bloque>().tipo_especial = 0;

			cubo.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;

		}
	}


	// Update is called once per frame
	void Update () {
		transform.Translate(Vector3.right * vel_movimiento * Time.deltaTime);

		if(Vector3.Distance(transform.position,Vector3.zero) > 20){
			Destroy(this.gameObject);
		}
		if(especial == true && tipo_especial == 1){
			if(hacia_arriba){
				transform.Translate(Vector3.up * vel_movimiento * Time.deltaTime);
			}else{
				transform.Translate(Vector3.up * -vel_movimiento * Time.deltaTime);
			}
		}

	}
}
