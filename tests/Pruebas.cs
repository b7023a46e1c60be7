// Una prueba por trabajo del juego, por los niveles de example/, y las reglas en que se apoyan.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests share static state (Application, Time, Controlador.Score and the PlayerPrefs file), so
/// they run one at a time, and each one begins by loading a level.
/// </summary>
public class Pruebas {
	/// <summary>
	/// Looked up on each use, so after a restart it gives the current player.
	/// </summary>
	static Personaje Jugador => GameObject.Find("FlappyFez").GetComponent<Personaje>();
	static Transform Hijo(string nombre) => GameObject.Find("Controlador").transform.FindChild(nombre);
	static bool Visible(string nombre) => Hijo(nombre).GetComponent<MeshRenderer>().enabled;
	static string Pausa => Hijo("Pause").GetComponent<TextMesh>().text;
	static Transform Fondo => Object.FindObjectsOfType<Back>()[0].transform;

	static int Pulsar(int nivel, KeyCode tecla) {
		Niveles.Cargar(nivel);
		// This one frame calls Start on the new scripts and carries the key. A level change asked
		// for in it happens at the frame's end, so the returned level is already the new one.
		Niveles.Correr(0.02f, tecla);
		return Application.loadedLevel;
	}

	// Empieza el juego con UpArrow; con altura, deja al jugador quieto en ella
	static Controlador Jugar(float altura = float.NaN) {
		Pulsar(1, KeyCode.UpArrow);
		if (!float.IsNaN(altura)) {
			// One more frame runs before pinning; then, with gravity off and zero velocity, the
			// player stays still at that height. NaN leaves the player free.
			Niveles.Correr(0.02f);
			Jugador.transform.position = new Vector3(0, altura);
			Jugador.rigidbody.useGravity = false;
			Jugador.rigidbody.velocity = Vector3.zero;
		}
		return Object.FindObjectsOfType<Controlador>()[0];
	}

	static void Morir() {
		// At most 500 frames, which is 10 s of game time at timeScale 1.
		for (int i = 0; i < 500 && !Jugador.muerto; i++) Niveles.Correr(0.02f);
	}

	static GameObject Crear(GameObject prefab, float x, float y, int especial = 0) {
		var objeto = (GameObject)Object.Instantiate(prefab, new Vector3(x, y), Quaternion.identity);
		if (especial > 0) {
			objeto.GetComponent<Mov_bloque>().especial = true;
			objeto.GetComponent<Mov_bloque>().tipo_especial = especial;
		}
		return objeto;
	}

	[Fact]
	public void Menu_lleva_al_intermedio_a_los_creditos_y_sale() {
		// From the menu, UpArrow leads to level 3, C leads to level 2 and Escape asks to quit.
		Assert.Equal(3, Pulsar(0, KeyCode.UpArrow));
		Assert.Equal(2, Pulsar(0, KeyCode.C));
		Pulsar(0, KeyCode.Escape);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void Creditos_vuelven_al_menu() {
		Assert.Equal(0, Pulsar(2, KeyCode.Escape));
	}

	[Fact]
	public void Intermedio_pasa_al_juego_a_los_5_segundos() {
		Niveles.Cargar(3);
		// 4.9 s is 245 frames, and the level has not changed; 10 more frames cross 5 s.
		Niveles.Correr(4.9f);
		Assert.Equal(3, Application.loadedLevel);
		Niveles.Correr(0.2f);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void Juego_empieza_en_pausa_y_se_pausa_con_P() {
		Niveles.Cargar(1);
		Niveles.Correr(0.5f);
		// The game is paused from its first frames: physics is skipped at timeScale 0, so the
		// player stays at y 0.
		Assert.True(Time.timeScale == 0 && Visible("Pause") && Visible("Control") && Jugador.transform.position.y == 0);
		Niveles.Correr(0.3f, KeyCode.UpArrow);
		Assert.False(Visible("Pause") || Visible("Control"));
		Assert.True(Jugador.transform.position.y > 0);
		Niveles.Correr(0.02f, KeyCode.P);
		Assert.True(Time.timeScale == 0 && Visible("Pause") && Pausa == "Pause");
		Niveles.Correr(0.02f, KeyCode.P);
		Assert.False(Time.timeScale == 0 || Visible("Pause"));
		Niveles.Correr(0.02f, KeyCode.Escape);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void CrearNivel_pone_columnas_de_los_seis_patrones() {
		Controlador c = Jugar(100);
		Sprite[] a = { c.spriteA_0, c.spriteA_1, c.spriteA_2 }, b = { c.spriteB_0, c.spriteB_1, c.spriteB_2 };
		string[] patrones = { "B00ABBB", "BB00ABB", "BBB00AB", "BBBB00A", "B0B000A", "BB000AB" };
		var vistos = new HashSet<string>();
		var malos = new HashSet<int>();
		float t = 0;
		// Stops once all six patterns and both bad-block counts, 0 and 1, have been seen (6 + 2 =
		// 8), or after 200 columns.
		for (int n = 0; n < 200 && vistos.Count + malos.Count < 8; n++) {
			// Hasta que aparece una columna nueva en Punto_1, cada 1.5 s
			int k = 0;
			// A column counts as new when a collectible stands at x 8, which is Punto_1's x; about
			// 100 frames at most are waited.
			do Niveles.Correr(0.02f); while (k++ < 100 && !Object.FindObjectsOfType<Coleccionable_mov>().Any(m => m.transform.position.x == 8));
			if (n > 0) Assert.Equal(1.5f, Time.time - t, 1);
			t = Time.time;
			Mov_bloque[] columna = Object.FindObjectsOfType<Mov_bloque>().Where(m => m.transform.position.x == 8).ToArray();
			string celdas = "";
			for (int i = 0; i < 7; i++) {
				// Row i is at y = 3 - i, from 3 down to -3; 0 marks no block, and A and B mark the
				// sprite set.
				Mov_bloque m = columna.FirstOrDefault(m => m.transform.position.y == 3 - i);
				Sprite s = m ? m.GetComponent<SpriteRenderer>().sprite : null;
				celdas += !m ? '0' : a.Contains(s) ? 'A' : b.Contains(s) ? 'B' : '?';
			}
			Assert.Contains(celdas, patrones);
			vistos.Add(celdas);
			Assert.Equal(celdas.Count(l => l != '0'), columna.Length);
			float y = Object.FindObjectsOfType<Coleccionable_mov>().Single(m => m.transform.position.x == 8).transform.position.y;
			// The collectible stands at the first gap. For B00ABBB the first 0 is at index 1, so y
			// = 3 - 1.25 = 1.75.
			Assert.Equal(3 - celdas.IndexOf('0') * 1.25f, y, 3);
			// Only B0B000A has a block of type 1, in row 2 (y 1); every other pattern gives an
			// empty string.
			Assert.Equal(celdas == "B0B000A" ? "2" : "", string.Concat(columna.Where(m => m.tipo_especial == 1).Select(m => 3 - m.transform.position.y)));
			Assert.Equal(celdas == "BB000AB", columna.All(m => m.especial && m.tipo_especial == 2));
			// Un bloque malo a los 0.75 s, o ninguno
			Piso_malo[] antes = Object.FindObjectsOfType<Piso_malo>();
			// No new bad block appears within 0.7 s; the count after 0.8 s is then 0 or 1.
			Niveles.Correr(0.7f);
			Assert.Empty(Object.FindObjectsOfType<Piso_malo>().Except(antes));
			Niveles.Correr(0.1f);
			malos.Add(Object.FindObjectsOfType<Piso_malo>().Except(antes).Count());
		}
		Assert.Equal(6, vistos.Count);
		Assert.Equal(new[] { 0, 1 }, malos.Order());
	}

	[Fact]
	public void Bloques_avanzan_salen_y_el_especial_2_pone_su_gemelo() {
		Controlador c = Jugar(100);
		// A special block of type 2 at x 5; after one frame a twin appears at x 6 with the same
		// sprite, and the twin is not special.
		GameObject bloque = Crear(c.Cubo, 5, 0, 2);
		bloque.GetComponent<SpriteRenderer>().sprite = c.spriteA_1;
		Niveles.Correr(0.02f);
		Mov_bloque gemelo = Object.FindObjectsOfType<Mov_bloque>().Single(m => m.gameObject != bloque);
		Assert.Equal(new Vector3(6, 0), gemelo.transform.position);
		Assert.Same(c.spriteA_1, gemelo.GetComponent<SpriteRenderer>().sprite);
		Assert.False(gemelo.especial);
		bloque = Crear(c.Cubo, 5, 0);
		Niveles.Correr(1);
		// Created at x 5, the block reaches x 2 after 50 frames, which is 3 units a second.
		Assert.Equal(2, bloque.transform.position.x, 3);
		Niveles.Correr(7.5f);
		Assert.False(bloque);
	}

	[Fact]
	public void Personaje_salta_con_sonido_cae_inclinado_y_se_lanza_abajo() {
		Jugar();
		Niveles.Correr(0.02f);
		Assert.Same(Jugador.salto_sonido, Jugador.sonidos.clip);
		// With fuerza_impulso 5, the jump gives more than 4.5 upward.
		Assert.True(Jugador.rigidbody.velocity.y > 4.5f);
		Niveles.Correr(0.7f);
		Assert.True(Jugador.transform.localRotation.z < 0);
		Niveles.Correr(0.02f, KeyCode.DownArrow);
		Niveles.Correr(0.02f);
		// After DownArrow the tilt matches -45 degrees about z, and the fall is faster than 5
		// downward.
		Assert.Equal(Quaternion.Euler(0, 0, -45).z, Jugador.transform.localRotation.z, 3);
		Assert.True(Jugador.rigidbody.velocity.y < -5);
	}

	[Fact]
	public void Salto_solo_bajo_2_5_y_subida_limitada_a_5() {
		Jugar(2.5f);
		Niveles.Correr(0.04f, KeyCode.UpArrow);
		Assert.Equal(0, Jugador.rigidbody.velocity.y);
		Jugador.transform.position = Vector3.zero;
		Jugador.fuerza_impulso = 8;
		Niveles.Correr(0.04f, KeyCode.UpArrow);
		// At y 0, an impulse of 8 ends as exactly 5 upward.
		Assert.Equal(5, Jugador.rigidbody.velocity.y);
	}

	[Fact]
	public void Muerte_suelta_los_fez_para_el_nivel_y_muestra_GAME_OVER() {
		// Deleting the file makes the best score start at 0.
		File.Delete("PlayerPrefs.txt");
		Jugar();
		Morir();
		Material shock = GameObject.Find("Shock").GetComponent<MeshRenderer>().material;
		Assert.Same(Jugador.muerto_sonido, Jugador.sonidos.clip);
		Assert.Equal(50, Object.FindObjectsOfType<Destroy_fez>().Length);
		Assert.Equal(0.75f, shock.color.a);
		Assert.Equal("GAME OVER \n UP to restart \n Score: 0\n Best: 0", Pausa);
		Assert.True(Visible("Pause"));
		// After 3 s the fez clones are gone, Shock's alpha is back to 0 and the blocks have not
		// moved.
		Vector3[] antes = Object.FindObjectsOfType<Mov_bloque>().Select(m => m.transform.position).ToArray();
		Niveles.Correr(3);
		Assert.Empty(Object.FindObjectsOfType<Destroy_fez>());
		Assert.Equal(0, shock.color.a);
		Assert.Equal(antes, Object.FindObjectsOfType<Mov_bloque>().Select(m => m.transform.position));
		// After two frames with UpArrow, the player is alive again and the game is paused.
		Niveles.Correr(0.04f, KeyCode.UpArrow);
		Assert.False(Jugador.muerto);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void Coleccionable_avanza_gira_y_el_jugador_lo_toma() {
		// The player is pinned at y 0, and the collectible starts at x 2 on the same line.
		GameObject coleccionable = Crear(Jugar(0).Coleccionable, 2, 0);
		Niveles.Correr(0.1f);
		Assert.True(coleccionable.transform.position.x < 2 && coleccionable.transform.position.y > 0);
		Assert.NotEqual(Quaternion.identity, coleccionable.transform.FindChild("Giro").localRotation);
		Niveles.Correr(0.3f);
		Assert.False(coleccionable);
		Assert.Equal(1, Controlador.Score);
		Assert.Same(Jugador.get_sonido, Jugador.sonidos.clip);
		Assert.Equal("1", Hijo("Score").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void Choques_hacen_girar_al_coleccionable_y_al_especial_1() {
		Controlador c = Jugar(100);
		GameObject coleccionable = Crear(c.Coleccionable, 5, 0);
		Crear(c.Cubo, 5, 1.5f);
		GameObject especial = Crear(c.Cubo, 0, 0, 1);
		Crear(c.Cubo, 0, 2);
		Niveles.Correr(0.3f);
		Assert.True(especial.transform.position.y > 0.8f);
		Niveles.Correr(0.4f);
		Assert.InRange(coleccionable.transform.position.y, 0, 0.5f);
		Assert.Equal(0, Controlador.Score);
		Assert.True(especial.transform.position.y < 0.5f);
	}

	[Fact]
	public void Mejor_puntaje_se_guarda_solo_al_superarlo_y_se_carga_al_empezar() {
		File.Delete("PlayerPrefs.txt");
		Jugar();
		Controlador.Score = 3;
		Morir();
		Assert.Equal(3, PlayerPrefs.GetInt("Player Score"));
		PlayerPrefs.SetInt("Player Score", 9); // lo que guardo otra partida
		Jugar();
		Controlador.Score = 5;
		Morir();
		Assert.EndsWith("Best: 9", Pausa);
		Assert.Equal(9, PlayerPrefs.GetInt("Player Score"));
	}

	// Un bloque malo tras su primer cuadro tocando el piso: salta o no, segun su moneda
	static Rigidbody Bloque_malo(Controlador c) {
		// At y -4.9 its unit box overlaps the floor, which spans -5.5 to -4.5. After one frame the
		// block is destroyed, but its Rigidbody can still be read.
		GameObject malo = Crear(c.bloque_malo, 3, -4.9f);
		Niveles.Correr(0.02f);
		Object.Destroy(malo);
		return malo.rigidbody;
	}

	[Fact]
	public void Bloques_malos_avanzan_y_saltan_al_chocar() {
		Controlador c = Jugar(100);
		// One frame moves it by 0.06, which is 3 units a second at 0.02 s per frame.
		Assert.Equal(2.94f, Bloque_malo(c).transform.position.x, 3);
		// The jump is random, so 100 tries must give at least one.
		Assert.Contains(true, Enumerable.Range(0, 100).Select(i => Bloque_malo(c).velocity.y > 0));
	}

	[Fact]
	public void Fondo_avanza_y_vuelve_tras_su_ancho() {
		Jugar(100);
		float x = Fondo.position.x;
		Niveles.Correr(1);
		// The background moves 1 unit a second.
		Assert.Equal(x - 1, Fondo.position.x, 3);
		Fondo.position = new Vector3(-19.99f, 0, 10);
		Niveles.Correr(0.1f);
		// Placed just past -20, its box width, it comes back to between 19 and 20.
		Assert.InRange(Fondo.position.x, 19, 20);
	}

	[Fact]
	public void Muerto_no_pausa_ni_mueve_el_fondo_ni_hace_saltar_bloques_malos() {
		Controlador c = Jugar(100);
		Jugador.muerto = true;
		float x = Fondo.position.x;
		Niveles.Correr(0.5f, KeyCode.P);
		// P is ignored while dead: timeScale stays 1, and the game-over text shows.
		Assert.True(Time.timeScale == 1 && Pausa.StartsWith("GAME OVER"));
		Assert.Equal(x, Fondo.position.x);
		Assert.DoesNotContain(true, Enumerable.Range(0, 30).Select(i => Bloque_malo(c).velocity.y > 0));
	}
}
