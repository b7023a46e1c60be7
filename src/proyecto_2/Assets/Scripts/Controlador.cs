/*
 * Runs a round: it starts paused until UpArrow, loads the best score, resets the score and shared
 * scroll speed, then every 1.5 seconds builds a seven-cell column from a random pattern. 'A' and
 * 'B' cells become blocks with random sprites, the first gap gets a collectible, and half the time
 * a bad floor block follows 0.75 seconds later. On the player's death it stops spawning, flashes
 * the screen once, halts scrolling, saves a new best and waits for UpArrow to reload scene 1.
 */
using UnityEngine;
using System.Collections;

public class Controlador : MonoBehaviour {

	// Creadores de Prefabs
	public Sprite spriteB_0;
	public Sprite spriteB_1;
	public Sprite spriteB_2;
	public Sprite spriteA_0;
	public Sprite spriteA_1;
	public Sprite spriteA_2;
	public Sprite spriteC_0;
	public Sprite spriteC_1;
	public Sprite spriteC_2;

	public GameObject Cubo;
	public GameObject Coleccionable;
	public GameObject bloque_malo;

	// Sets para Crear Sectores
	int tamaño_sector = 7;
	/// <summary>
	/// False makes columns spawn from Punto_2 instead of Punto_1.
	/// </summary>
	public bool hacia_derecha = true;


	// Puntos de Creacion Derecho e Izquierdo de bloques
	private Transform punto_creacion_1;
	private Transform punto_creacion_2;

	// Puntos de Creacion Derecho e Izquierdo piso
	private Transform punto_creacion_piso_1;
	private Transform punto_creacion_piso_2;

	// Metodo para guardar Score
	public static int Score;
	/// <summary>
	/// Persisted under "Player Score"; PlayerPrefs returns 0 when the key is absent.
	/// </summary>
	private static int mejor_puntaje;
	private bool crear_piso;
	private float scale_x_inicial;

	void Start () {
		// Lets the death flash start only once per round.
		shock = true;
	
		Time.timeScale = 0;
		LoadProgress();
		player = GameObject.Find("FlappyFez");

		Score = 0;
		Mov_bloque.vel_movimiento = -3;

		// Puntos de creacion (Bloques)
		punto_creacion_1 = transform.FindChild("Punto_1");
		// Raises the spawn point by six block heights, so cell i placed at y - i * height puts the
		// last cell at the original point; e.g. height 0.5 raises it by 3.
		punto_creacion_1.position = new Vector3(punto_creacion_1.position.x,punto_creacion_1.position.y+ (tamaño_sector-1) * ( Cubo.GetComponent<BoxCollider>().size.y * Cubo.transform.localScale.y)) ;

		punto_creacion_2 = transform.FindChild("Punto_2");
		punto_creacion_2.position = new Vector3(punto_creacion_2.position.x,punto_creacion_2.position.y+(tamaño_sector-1) * ( Cubo.GetComponent<BoxCollider>().size.y * Cubo.transform.localScale.y)) ;

		// Puntos de creacion (Piso)
		punto_creacion_piso_1 = transform.FindChild("Punto_3");
		punto_creacion_piso_2 = transform.FindChild("Punto_4");

		InvokeRepeating("CrearNivel", 1, 1.5f);

		crear_piso = false;
	}

	/// <summary>
	/// Set by SeleccionarSector and read by CrearNivel, so the selection must run before building.
	/// </summary>
	private bool normal;
	// Metodo para seleccionar el tipo de sector a Instanciar
	private char[] SeleccionarSector(){

		char[] nuevo_sector = new char[tamaño_sector];
		// Range returns 0 to 5, so the default branch is never reached; only case 5 clears normal.
		int sector = Random.Range(0,6);

		switch (sector)
		{
		case 0:
			nuevo_sector[0] = 'B';
			nuevo_sector[1] = '0';
			nuevo_sector[2] = '0';
			nuevo_sector[3] = 'A';
			nuevo_sector[4] = 'B';
			nuevo_sector[5] = 'B';
			nuevo_sector[6] = 'B';
			normal  = true;
			return nuevo_sector;
		case 1:
			nuevo_sector[0] = 'B';
			nuevo_sector[1] = 'B';
			nuevo_sector[2] = '0';
			nuevo_sector[3] = '0';
			nuevo_sector[4] = 'A';
			nuevo_sector[5] = 'B';
			nuevo_sector[6] = 'B';
			normal  = true;
			return nuevo_sector;
		case 2:
			nuevo_sector[0] = 'B';
			nuevo_sector[1] = 'B';
			nuevo_sector[2] = 'B';
			nuevo_sector[3] = '0';
			nuevo_sector[4] = '0';
			nuevo_sector[5] = 'A';
			nuevo_sector[6] = 'B';
			normal  = true;
			return nuevo_sector;
		case 3:
			nuevo_sector[0] = 'B';
			nuevo_sector[1] = 'B';
			nuevo_sector[2] = 'B';
			nuevo_sector[3] = 'B';
			nuevo_sector[4] = '0';
			nuevo_sector[5] = '0';
			nuevo_sector[6] = 'A';
			normal  = true;
			return nuevo_sector;
		case 4:
			nuevo_sector[0] = 'B';
			nuevo_sector[1] = '0';
			nuevo_sector[2] = 'B';
			nuevo_sector[3] = '0';
			nuevo_sector[4] = '0';
			nuevo_sector[5] = '0';
			nuevo_sector[6] = 'A';
			normal  = true;
			return nuevo_sector;
		case 5:
			nuevo_sector[0] = 'B';
			nuevo_sector[1] = 'B';
			nuevo_sector[2] = '0';
			nuevo_sector[3] = '0';
			nuevo_sector[4] = '0';
			nuevo_sector[5] = 'A';
			nuevo_sector[6] = 'B';
			normal  = false;
			return nuevo_sector;
		default:
			return null;
		}

	}

	// Metodo para crear niveles
	private void CrearNivel(){
		// Seleccionar nivel aeatoriamente
		char[] sector_aleatorio = SeleccionarSector();
		
		// Seleccionar crear desde Punto_1 o Punto_2
		Vector3 posicion_nivel = (hacia_derecha == false)?punto_creacion_2.position : punto_creacion_1.position;

		// Bloque y coleccionable creados
		GameObject bloque = null;
		GameObject coleccionable  = null;

		Sprite textura = new Sprite();

		// Seleccionar tipo de instances a partir del arreglo [char] del nivel
		for (int i = 0 ; i < tamaño_sector ; i++){

			// Si es un bloque
			if (sector_aleatorio[i] != '0'){
				// Each non-gap cell becomes a block one block height below the previous cell.
				bloque = Instantiate(Cubo, new Vector3(posicion_nivel.x, posicion_nivel.y -  (i *  ( Cubo.GetComponent<BoxCollider>().size.y * Cubo.transform.localScale.y))) , Quaternion.identity) as GameObject;

				// Values 0, 1 or 2 pick the _0, _1 or _2 sprite of the cell's letter.
				int num_textura = Random.Range(0,3);
				// Seleccionar el tipo de textura
				if(sector_aleatorio[i] == 'A')
					textura = ((num_textura==0)?spriteA_0:((num_textura==1)?spriteA_1:spriteA_2));
				if(sector_aleatorio[i] == 'B')
					textura = ((num_textura==0)?spriteB_0:((num_textura==1)?spriteB_1:spriteB_2));


				// A 'B' with gaps on both sides becomes a vertical mover; in pattern 4, cell 2
				// qualifies since cells 1 and 3 are gaps. Cell 1 is never checked because i - 1
				// must exceed 0.
				if(i-1 > 0 && i+1 < tamaño_sector ){
					if(sector_aleatorio[i] == 'B' && sector_aleatorio[i+1] == '0' && sector_aleatorio[i-1] == '0'){

						bloque.GetComponent<Mov_bloque>().especial = true;
						bloque.GetComponent<Mov_bloque>().tipo_especial = 1;
					}
				}

				// In the pattern that clears normal, every block of the column spawns a twin.
				if(normal == false){
					bloque.GetComponent<Mov_bloque>().especial = true;
					bloque.GetComponent<Mov_bloque>().tipo_especial = 2;
				}

				bloque.GetComponent<SpriteRenderer>().sprite = textura;
			}else{
				// Si no es bloque, crear coleccionable random
				if(! coleccionable){ // Primero, ver si ya hay uno instanciado
					// Only the first gap gets a collectible, placed 1.25 times lower than its
					// cell, e.g. gap 2 with height 1 sits 2.5 below the spawn point.
					coleccionable = Instantiate(Coleccionable, new Vector3(posicion_nivel.x, posicion_nivel.y - i * ( Cubo.GetComponent<BoxCollider>().size.y * Cubo.transform.localScale.y)*1.25f ), Quaternion.identity) as GameObject;
				}
			}

		}	
		
		// Half of the columns are followed by a bad floor block.
		int num_bloque = Random.Range(0,2);
		if(num_bloque == 0){
			Invoke("Crear_bloque_malo", 0.75f);
		}
		
	}

	void Crear_bloque_malo(){
		// Always spawns at Punto_1's raised position, whatever hacia_derecha says.
		Instantiate(bloque_malo, new Vector3(punto_creacion_1.position.x,punto_creacion_1.position.y) , Quaternion.identity);
	}

	private bool shock;
	private GameObject player;

	/// <summary>
	/// Sets the Shock material's alpha to 0.75 for a tenth of a second, then to 0, keeping its
	/// colour.
	/// </summary>
	IEnumerator Shock_Effect() {
		GameObject.Find("Shock").GetComponent<MeshRenderer>().material.color = new Color(GameObject.Find("Shock").GetComponent<MeshRenderer>().material.color.r,GameObject.Find("Shock").GetComponent<MeshRenderer>().material.color.g,GameObject.Find("Shock").GetComponent<MeshRenderer>().material.color.b,0.75f);
		yield return new WaitForSeconds(.1f);
		GameObject.Find("Shock").GetComponent<MeshRenderer>().material.color = new Color(GameObject.Find("Shock").GetComponent<MeshRenderer>().material.color.r,GameObject.Find("Shock").GetComponent<MeshRenderer>().material.color.g,GameObject.Find("Shock").GetComponent<MeshRenderer>().material.color.b,0);
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();

		// While paused, UpArrow hides the pause and controls texts and resumes time.
		if(Time.timeScale == 0){
			if(Input.GetKeyDown(KeyCode.UpArrow)){
				transform.FindChild("Pause").GetComponent<MeshRenderer>().enabled = false;
				transform.FindChild("Control").GetComponent<MeshRenderer>().enabled = false;
				Time.timeScale = 1;
			}
		}
		// Cuando el Personaje se muere, se termina la invocacion
		if(player.GetComponent<Personaje>().muerto == true){
			// Cancels both the repeating column builder and any pending bad block.
			CancelInvoke();
			if(shock == true){
				shock = false;
				StartCoroutine("Shock_Effect");
			}
			// Zero here stops every object that copies the shared speed.
			Mov_bloque.vel_movimiento = 0;
			// Saves only when the round beats the stored best.
			if(Score > mejor_puntaje){
				mejor_puntaje = Score;	
				SaveProgress();
			}

			// Shifts the text 4 units left and forward only on the first death frame, since it is
			// enabled right after.
			if(transform.FindChild("Pause").GetComponent<MeshRenderer>().enabled == false){
				transform.FindChild("Pause").position = new Vector3(transform.FindChild("Pause").position.x - 4, transform.FindChild("Pause").position.y, -1);
			}

			transform.FindChild("Pause").GetComponent<TextMesh>().text = "GAME OVER \n UP to restart \n Score: " + Score + "\n Best: " + mejor_puntaje;
			transform.FindChild("Pause").GetComponent<MeshRenderer>().enabled = true;
			if(Input.GetKeyDown(KeyCode.UpArrow)){
				Application.LoadLevel(1);
			}
		}

		transform.FindChild("Score").GetComponent<TextMesh>().text = Score+"";

		// P toggles pause only while the player is alive, reusing the same text mesh.
		if(Input.GetKeyDown(KeyCode.P) && player.GetComponent<Personaje>().muerto == false){
			transform.FindChild("Pause").GetComponent<TextMesh>().text = "Pause";
			if(Time.timeScale == 1){
				Time.timeScale = 0;
				transform.FindChild("Pause").GetComponent<MeshRenderer>().enabled = true;
			}else{
				Time.timeScale = 1;
				transform.FindChild("Pause").GetComponent<MeshRenderer>().enabled = false;
			}
		}

	}


	/// <summary>
	/// Writes the best score to PlayerPrefs.
	/// </summary>
	private static void SaveProgress () {
		PlayerPrefs.SetInt("Player Score", mejor_puntaje);
	}

	private static void LoadProgress () {
		mejor_puntaje = PlayerPrefs.GetInt("Player Score");
	}
}
