using UnityEngine;

public class Personaje : MonoBehaviour {

	private bool salta;
	private bool impulso_hacia_abajo;
	private float max_vel_y = 5;

	private Animator anim;

	public bool muerto;

	public GameObject fez;
	public float fuerza_impulso; // Fuerza del impulso del salto
    /// <summary>
    /// Start fills this from the AudioSource. Coleccionable_spin also plays pickup sounds through
    /// it.
    /// </summary>
    [HideInInspector]
    public AudioSource sonidos;
    public AudioClip salto_sonido;
    public AudioClip muerto_sonido;
    public AudioClip get_sonido;
	private bool solo_una_vez = true;

	void OnCollisionEnter(Collision col) {
		muerto = true;
		anim.SetBool("Muerto", true);
		// Collisions can repeat while dead, but the death sound and the 50 fez pieces happen only
		// once.
		if(solo_una_vez){
			// sonido al morir
			sonidos.clip = muerto_sonido;
			sonidos.Play();
			solo_una_vez = false;
			for(int i = 0; i < 50; i++){
				GameObject fez2 = Instantiate(fez, transform.position, Quaternion.identity) as GameObject;
				fez2.rigidbody.AddForce(Vector3.up*2,ForceMode.Impulse);
				fez2.rigidbody.AddTorque(Vector3.forward*2);
			}
			
		}
	}


	// Use this for initialization
	void Start () {
        sonidos = GetComponent<AudioSource>();
		anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		// se captura la tecla "Saltar"
		if(!muerto){
			if(Input.GetKeyDown(KeyCode.UpArrow)){
				//Solo si la posicion actual no esta en el borde superior
				if(transform.position.y < 2.5f){
					salta = true;
                    // sonido normal al hacer saltos
                    sonidos.clip = salto_sonido;
                    sonidos.Play();
				}
			}
			if(Input.GetKeyDown(KeyCode.DownArrow)){
				impulso_hacia_abajo=true;

			}
		}

	}
	
	// El manejo de posiciones se hace en FixedUpdate para asegurar la fluidez del movimiento
	void FixedUpdate(){
			// Control de rotacion

			if(rigidbody.velocity.y >= 0 ){
				// Subiendo
				anim.SetBool("Cayendo", false);
				// Rising always snaps rotation back, so a dive tilt never carries into the next
				// jump.
				transform.localRotation = Quaternion.identity;

			}else{
				// Bajando
				anim.SetBool("Cayendo", true);

				if(transform.localRotation.z > -90.0f){
					transform.Rotate(Vector3.forward, -0.5f);
				}
			}

			// Update only sets these flags. They are consumed here so velocity changes happen in
			// the physics step.
			if(salta){
				salta = false;
				// se determina en 0 la fuerza antes de moverlo devuelta para hacer que el salto se sienta mas preciso
				rigidbody.velocity = Vector3.zero;
				rigidbody.AddForce(Vector3.up * fuerza_impulso, ForceMode.Impulse);
			}

			if(impulso_hacia_abajo){
				// Restablecer la rotacion actual
				transform.localRotation = Quaternion.Euler(transform.rotation.x,transform.rotation.y,-45);

				impulso_hacia_abajo = false;
				// se determina en 0 la fuerza antes de moverlo devuelta para hacer que el salto se sienta mas preciso
				rigidbody.velocity = Vector3.zero;
				// Aplicar la misma fuerza, pero hacia el piso
				rigidbody.AddForce(Vector3.up * -fuerza_impulso, ForceMode.Impulse);
			}

			// Si la velocidad supera cierto valor, se establece la velocidad "max_vel_y".
			if(rigidbody.velocity.y > max_vel_y){
				// Only upward speed is capped; falling is not limited. The two-argument Vector3
				// also sets z velocity to 0.
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, max_vel_y);
			}

	}
}
