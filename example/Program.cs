// Arranque: hace la parte del motor (Unity) sobre el motor de reemplazo de stubs/UnityEngine.
// Cada linea: teclas pulsadas juntas en el primer cuadro y, si se quiere, los segundos a correr (0.5 si no).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

Niveles.Cargar(0);
string linea;
// Reads until input ends or a script asks to quit; each line is run, and the state is printed
// after it.
while (!Application.quitRequested && (linea = Console.ReadLine()) != null) {
	float segundos = 0.5f;
	var teclas = new List<KeyCode>();
	foreach (string parte in linea.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
		// A token that parses as a number sets the seconds, and the last one wins. Any other token
		// must name a KeyCode exactly, or Enum.Parse throws. For example, "UpArrow 1.5" presses
		// UpArrow and runs 75 frames.
		if (float.TryParse(parte, NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) segundos = s;
		else teclas.Add(Enum.Parse<KeyCode>(parte));
	}
	Niveles.Correr(segundos, teclas.ToArray());
	Console.WriteLine(Niveles.Estado());
}

public static class Niveles {
	/// <summary>
	/// Indexed by Application.loadedLevel, so its order must match the builders set in
	/// Application.levels below.
	/// </summary>
	static string[] nombres = { "menu", "juego", "creditos", "intermedio" };

	// Construye el nivel pedido al final del primer cuadro
	public static void Cargar(int nivel) {
		Application.levels = new Action[] { Menu, Juego, () => Crear("Creditos").AddComponent<Creditos>(), () => Crear("Intermedio").AddComponent<Intermedio>() };
		// Reset because quitRequested is static, so a quit asked in an earlier run would otherwise
		// end the loop in Correr at once.
		Application.quitRequested = false;
		Application.LoadLevel(nivel);
		// The level is built only at the end of this frame, after any scripts still loaded have
		// had their own frame; the new scripts get Start on the next frame.
		Application.RunFrame();
		// timeScale is static, so a level left paused would otherwise start with no physics and a
		// zero deltaTime.
		Time.timeScale = 1;
	}

	// Corre los cuadros de tantos segundos, con las teclas pulsadas en el primero
	public static void Correr(float segundos, params KeyCode[] teclas) {
		// Runs round(segundos / 0.02) frames: 0.5 s gives 25 frames and 0.02 s gives 1. It stops
		// early once Quit is asked.
		for (int i = 0; i < Math.Round(segundos / 0.02f) && !Application.quitRequested; i++) {
			Application.RunFrame(i == 0 ? teclas : new KeyCode[0]);
		}
	}

	// Lo que muestra el juego
	public static string Estado() {
		string estado = "nivel " + Application.loadedLevel + " " + nombres[Application.loadedLevel];
		GameObject jugador = GameObject.Find("FlappyFez");
		// Only the game level has FlappyFez; elsewhere Find gives null, the test is false and only
		// the level is printed.
		if (jugador) {
			Transform control = GameObject.Find("Controlador").transform;
			estado += " | Score " + control.FindChild("Score").GetComponent<TextMesh>().text;
			if (control.FindChild("Pause").GetComponent<MeshRenderer>().enabled) {
				// Newlines are stripped so the game-over text stays on one output line.
				estado += " | " + control.FindChild("Pause").GetComponent<TextMesh>().text.Replace("\n", "");
			}
			// Invariant culture keeps the decimal point, so 1.5 prints as 1.50.
			estado += " | altura " + jugador.transform.position.y.ToString("0.00", CultureInfo.InvariantCulture);
			estado += jugador.GetComponent<Personaje>().muerto ? " | muerto" : " | vivo";
			estado += " | bloques " + Object.FindObjectsOfType<Mov_bloque>().Length;
			estado += " | coleccionables " + Object.FindObjectsOfType<Coleccionable_mov>().Length;
			estado += " | bloques malos " + Object.FindObjectsOfType<Piso_malo>().Length;
		}
		return estado;
	}

	static GameObject Crear(string nombre, float x = 0, float y = 0, float z = 0, Transform padre = null) {
		GameObject objeto = new GameObject(nombre);
		objeto.transform.position = new Vector3(x, y, z);
		// The parent is set after the position, and setting it does not move the object, so x, y,
		// z are world coordinates: Punto_1 sits at (8, -3) wherever its parent is.
		if (padre != null) objeto.transform.parent = padre;
		return objeto;
	}

	// Plantilla fuera del nivel, que se clona con Instantiate
	static GameObject Prefab(string nombre, Transform padre = null) {
		GameObject objeto = Crear(nombre, 0, 0, 0, padre);
		// Removed from Application.objects, so Find, FindObjectsOfType and frames skip it. Giro,
		// built the same way under Coleccionable, is skipped too but is still cloned along with
		// it.
		Application.KeepOut(objeto);
		return objeto;
	}

	static void Menu() {
		Crear("MainMenu").AddComponent<MainMenu>();
	}

	// Tamaños y posiciones de relleno; arte y sonidos en blanco
	static void Juego() {
		GameObject cubo = Prefab("Cubo");
		cubo.AddComponent<SpriteRenderer>();
		cubo.AddComponent<BoxCollider>();
		cubo.AddComponent<Rigidbody>().useGravity = false;
		// otro_cubo points at the template itself.
		cubo.AddComponent<Mov_bloque>().otro_cubo = cubo;

		GameObject coleccionable = Prefab("Coleccionable");
		coleccionable.AddComponent<Coleccionable_mov>();
		GameObject giro = Prefab("Giro", coleccionable.transform);
		giro.AddComponent<Coleccionable_spin>();
		giro.AddComponent<BoxCollider>().isTrigger = true;

		GameObject bloque_malo = Prefab("bloque_malo");
		bloque_malo.AddComponent<Piso_malo>();
		bloque_malo.AddComponent<Rigidbody>();
		bloque_malo.AddComponent<BoxCollider>();

		GameObject fez = Prefab("fez");
		fez.AddComponent<Rigidbody>();
		fez.AddComponent<Destroy_fez>();

		GameObject jugador = Crear("FlappyFez");
		Personaje personaje = jugador.AddComponent<Personaje>();
		personaje.fez = fez;
		personaje.fuerza_impulso = 5;
		personaje.salto_sonido = new AudioClip();
		personaje.muerto_sonido = new AudioClip();
		personaje.get_sonido = new AudioClip();
		jugador.AddComponent<Rigidbody>();
		jugador.AddComponent<BoxCollider>();
		jugador.AddComponent<Animator>();
		jugador.AddComponent<AudioSource>();

		GameObject control = Crear("Controlador");
		Controlador controlador = control.AddComponent<Controlador>();
		foreach (var campo in typeof(Controlador).GetFields()) {
			// Each public Sprite field gets its own instance, so sprites can be told apart by
			// reference.
			if (campo.FieldType == typeof(Sprite)) campo.SetValue(controlador, new Sprite());
		}
		controlador.Cubo = cubo;
		controlador.Coleccionable = coleccionable;
		controlador.bloque_malo = bloque_malo;
		Crear("Punto_1", 8, -3, 0, control.transform);
		Crear("Punto_2", -8, -3, 0, control.transform);
		Crear("Punto_3", 8, -4, 0, control.transform);
		Crear("Punto_4", -8, -4, 0, control.transform);
		GameObject pausa = Crear("Pause", 0, 0, 0, control.transform);
		pausa.AddComponent<TextMesh>().text = "Pause";
		pausa.AddComponent<MeshRenderer>();
		Crear("Control", 0, -1, 0, control.transform).AddComponent<MeshRenderer>();
		Crear("Score", 0, 4, 0, control.transform).AddComponent<TextMesh>();

		Crear("Shock").AddComponent<MeshRenderer>().material.color = new Color(1, 1, 1, 0);

		GameObject fondo = Crear("Fondo", 0, 0, 10);
		fondo.AddComponent<Back>().factor_prof = 1;
		BoxCollider caja = fondo.AddComponent<BoxCollider>();
		caja.size = new Vector3(20, 10, 1);
		caja.isTrigger = true;

		// The floor has no Rigidbody, so overlaps are reported only against objects that have one;
		// its top is at y -4.5.
		Crear("Piso", 0, -5).AddComponent<BoxCollider>().size = new Vector3(100, 1, 1);
	}
}
