/*
 * Moves the camera toward the capsule each frame and turns it to match the capsule's sideways
 * heading, while its up-down tilt follows the phone's accelerometer reading. The tilt is measured
 * against a stored reference reading, limited to 0–60 degrees, and then eased in.
 */
using UnityEngine;

public class Camara : MonoBehaviour {

	public GameObject capsula;
	/// <summary>
	/// Rebuilt from the current angles every frame; only its x is changed before it is written
	/// back.
	/// </summary>
	Vector3 Rotacion; //La rotacion en x esta limitada a 60º
	Vector3 RotacionInicial; // En cada sesion del juego la inclinacion del móvil empieza sobre 30º en X


	// Use this for initialization
	void Start () {
		// Sets the reference so that, for this first reading, the target tilt (acceleration.y*100
		// minus the reference) comes out at exactly 30 degrees.
		RotacionInicial.x = Input.acceleration.y*100 - 30; // Guardamos en RotacionInicial.x la posicion inicial del móvil
	}
	
	// Update is called once per frame
	void Update () {
		Rotacion = this.transform.eulerAngles; // Va a servirnos de variable temporal para la cámara

		this.transform.position = Vector3.MoveTowards (this.transform.position, new Vector3 (capsula.transform.position.x,capsula.transform.position.y,capsula.transform.position.z), Time.deltaTime * 20); //La posicion de la camara depende de la posicion de la capsula y de la velocidad de la camara

		this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, Quaternion.Euler (transform.rotation.eulerAngles.x, capsula.transform.rotation.eulerAngles.y, this.transform.rotation.eulerAngles.z), Time.deltaTime * 200); 
				// La camara comparte rotacion en y (para poder mirar a los laterales) en el eje x y z no interviene la rotacion de la capsula (no intuitivo)
				// la velocidad de rotacion es Time.deltaTime * 200
		// La rotacion en x es independiente del a capsula
		if (Rotacion.x + 5 < Input.acceleration.y*100 - RotacionInicial.x || Rotacion.x - 5 > Input.acceleration.y*100 - RotacionInicial.x) 
		{ // Si la rotacion de la camara difiere mas de 5º del valor buscado asignamos el valor directamente
			// Inside the 5-degree band the current angle is kept, so small sensor jitter does not
			// move the view.
			Rotacion.x = Input.acceleration.y*100 - RotacionInicial.x;
		}
		if (Rotacion.x < 0) {
			// Moving the reference makes the target exactly 0 for the phone's current tilt.
			RotacionInicial.x = Input.acceleration.y*100; // Si al actualizar esto nos pasamos de 0º de rotacion no dejamos hacer mas recto el movil evitando empezar la siguiente partida con rotaciones extrañas
		}
		if (Rotacion.x > 60) {
			// Example: a reference of -50 and acceleration.y of 0.2 give a target of 70, so the
			// reference becomes -40 and the target becomes 60.
			RotacionInicial.x = Input.acceleration.y*100 - 60; // Si al actualizar esto nos pasamos de 60º dejamos de nuevo a 60º la vista y empezamos en la siguiente partida con visión normal
		}
		Rotacion.x = Mathf.Clamp (Rotacion.x , 0.0f, 60.0f); // Limitamos los valores a 60º
		// Turns at most 50 degrees per second toward the clamped angle, keeping the y heading set
		// by the turn above.
		this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, Quaternion.Euler (Rotacion.x , transform.rotation.eulerAngles.y , this.transform.rotation.eulerAngles.z), Time.deltaTime * 50);
			// asignamos el nuevo valor de rotacion (sin cambiar la rotacion en z y en y) a velocidad de Time.deltaTime * 50
	}
}
