/*
 * Scrolls a background left at factor_prof units per second until the player dies, then wraps it:
 * once it is further left of x = 0 than its own width, it jumps to x = width, e.g. width 20 means
 * past -20 it returns to 20.
 */
using UnityEngine;

	public class Back : MonoBehaviour {

		public float factor_prof;

		private Vector3 posicion_inicial;

		void Start () {
			posicion_inicial = transform.position;
			
		}

		void Volver(){
			transform.position = new Vector3(GetComponent<BoxCollider>().size.x * transform.localScale.x, transform.position.y);
		}
		
		// Update is called once per frame
		void Update () {

			if(GameObject.Find("FlappyFez") && GameObject.Find("FlappyFez").GetComponent<Personaje>().muerto == true){

			}else{
				transform.Translate(Vector3.right * -1 * Time.deltaTime * factor_prof);
				
				if(transform.position.x < 0){
					if(Vector3.Distance(transform.position,new Vector3(0,transform.position.y, transform.position.z)) > GetComponent<BoxCollider>().size.x * transform.localScale.x){
						Volver();
					}
				}
			}
		}
	}
