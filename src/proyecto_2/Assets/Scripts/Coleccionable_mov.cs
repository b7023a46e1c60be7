/*
 * Scrolls a collectible left with the shared block speed and destroys it beyond 20 units.
 */
using UnityEngine;

public class Coleccionable_mov : MonoBehaviour {

	private float vel_movimiento;

	void Update () {
		vel_movimiento = Mov_bloque.vel_movimiento;
			transform.Translate(Vector3.right * vel_movimiento * Time.deltaTime);

		if(Vector3.Distance(transform.position,Vector3.zero) > 20){
			Destroy(this.gameObject);
		}
	}
}
