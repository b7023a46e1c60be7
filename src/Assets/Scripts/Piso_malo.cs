/*
 * Floor piece that scrolls with the block speed and is destroyed past 20 units; half of them get a
 * random upward impulse of 0, 1 or 2 on each collision while the player lives.
 */
using UnityEngine;

public class Piso_malo : MonoBehaviour {

	private float vel_movimiento;
	private bool salta;

	// Use this for initialization
	void Start () {
		int num = Random.Range(0,2);
		if(num == 0){
			salta = true;
		}
	}
	

	void OnCollisionEnter(Collision col){

		if(!GameObject.Find("FlappyFez").GetComponent<Personaje>().muerto && salta){
			Saltar();
		}
	}

	void Saltar(){
		int num = Random.Range(0,3);
		rigidbody.AddForce(Vector3.up * num, ForceMode.Impulse);
	}

	// Update is called once per frame
	void Update () {
		vel_movimiento = Mov_bloque.vel_movimiento;
		transform.Translate(Vector3.right * vel_movimiento * Time.deltaTime);
		
		if(Vector3.Distance(transform.position,Vector3.zero) > 20){
			Destroy(this.gameObject);
		}
	}
}
