using UnityEngine;

public class PersoRot02 : MonoBehaviour
{
// Reference Section
// References are public variables that refer to another GameObject or Component outside of the scope of this script.
public Camara CamaraCon;
public Sonido AudioCon;
public Personaje Escalera;
public CharacterController controller;
public Transform vRagdoll;

private int sped = 10;								// Velocidad de personaje 
private Vector3 RotrDir = Vector3.zero;				// Guarda la rotacion que se va a realizar
private Vector3 MoverDir = Vector3.zero;				// Guarda la dirección que se va a mover

private float Jum; 									// Tiempo que el personaje aumenta la velocidad si pulsa el boton Jump
private bool doblar = true;							// Si permite doblar
private float tieaga = 0.5f; 							// Cuanto dura el personaje acelerado
private float s = 1f;									// Escala de velocidad
private bool doblari;								// Si puede doblar a la izquierda
private bool doblard;								// Si puede doblar a la derecha

private bool Muerte;									// Si ha muerto
private bool bloqueo;								// Si esta bloqueado por escalera

private int c;										// Pasa personaje
private int ca;										// No pasa personaje
private int tm;										// Tipo de muerte

private int dir;										// Direccion a cambiar
private int NumEstrellas;

private float n;										// Repeticion control del movimiento
private float a;										// Control movimiento
private float b;										// Control movimiento
private float ts;										// Control tiempo

private float tieanim;								// Tiempo para finalizar animacion	
private float Tem;									// Tiempo para controlar
private float RotPer;									// Rotacion actual del personaje	
private float IniciarMuerte;							// Control muerte
private float tiecaida;								// Control muerte

void Start()
{

}
// Main update loop. This is run every frame.
void Update()
{
	if (Time.timeScale == 0)
	{
		AudioCon.p = 1;
		IniciarMuerte = Time.time + 0.2f;
	}

	if (Time.timeScale == 1)
	{
		AudioCon.p = 0;
		if (!Muerte)
		{
			//Movil
			if (!bloqueo)
			{
				for (int i = 0; i < Input.touchCount; i++)
				{
					if (Input.GetTouch(i).phase == TouchPhase.Began)
					{
						n = 0;
						a = Input.GetTouch(i).position.x;
						b = Input.GetTouch(i).position.y;
					}
					if (Input.GetTouch(i).phase == TouchPhase.Moved && n == 0)
					{
						if(Input.GetTouch(i).position.x > a + 30)
						{				
							DoblarD();
							n = 1;
						} 
						else if (Input.GetTouch(i).position.x < a - 30)
						{				
							DoblarI();
							n = 1;								
						} 
					}	
				}
			}
			// Ordenador
			if (!bloqueo)
			{
				if (Input.GetKeyDown("a"))
				{
					DoblarI();	
				}
				if (Input.GetKeyDown("d"))
				{
					DoblarD();
				}
			}
			transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler (0, RotPer, 0), Time.deltaTime * 10);	
			MoverDir = controller.transform.forward * sped;
			MoverDir.y -= 8;
			controller.Move(MoverDir * Time.deltaTime);
				
			if (tieanim < Time.time)
			{
				GetComponent<Animation>().Play ("Correr");
				AudioCon.s = 1;
			}
		} else 
		{
			if (tieanim < Time.time)
			{
				Application.LoadLevel("MenuLevels");
			}	
		}
	}
}

/*** DOBLAR ***/

// Gira a su izquierda
void DoblarI()
{
	RotPer = RotPer - 90;
	if (tieanim < Time.time)
	{
		GetComponent<Animation>().Rewind("DoblarI");
		GetComponent<Animation>().CrossFade ("DoblarI", 0.2f);
		tieanim = Time.time + 0.32f; 
	}
}
// Gira a su derecha
void DoblarD()
{
	RotPer = RotPer + 90;
	if (tieanim < Time.time)
	{
		GetComponent<Animation>().Rewind("DoblarD");
		GetComponent<Animation>().CrossFade ("DoblarD", 0.2f);
		tieanim = Time.time + 0.333f; 
	}
}

void FunMuerte() // Cambia la animacion de la muerte que va a ser
{
	if (tm == 1)
	{
		tieanim = Time.time + .5f;	
		GetComponent<Animation>().Play ("MuerteCas");
	}
	if (tm == 2)
	{
		tieanim = Time.time + .5f;	
		GetComponent<Animation>().Play ("MuerteMuro");
	}
}

//Activa el Ragdoll  cuando el personaje muere
void ActiveRagdoll(Transform JaneAnimated, Transform JaneRagdoll) 
{ 
    // match rotation/location
    JaneRagdoll.position = JaneAnimated.position; 
    JaneRagdoll.rotation = JaneAnimated.rotation; 
 
	// loop through every child
    foreach(Transform JaneRagdollChild in JaneRagdoll) 
    { 
        // find the equalivant bone in the animated character
        Transform JaneAnimatedChild = JaneAnimated.Find(JaneRagdollChild.name); 
        // recurse! 
        ActiveRagdoll(JaneAnimatedChild, JaneRagdollChild);      
    } 
}
/*** Colisiones ***/
void OnTriggerEnter(Collider vColisionando)//funcion espacial que tiene unity para saber si esta colisionando, importante esta entre parentesis vColisionando
{
	if (vColisionando.gameObject.name == "CasE") 
	{
		tm = 1;
		FunMuerte();
		Muerte = true;
		vRagdoll.gameObject.SetActive(true);	
		vRagdoll.transform.position = transform.position;
		ActiveRagdoll(transform, vRagdoll);
		Destroy(gameObject);
	}
	if (vColisionando.gameObject.name == "CondE")
	{
		print ("ConE");
		if (Tem < Time.time && c == 1)
		{
			tm = 2;
			Muerte = true;
			FunMuerte();
			vRagdoll.gameObject.SetActive(true);	
			vRagdoll.transform.position = transform.position;
			ActiveRagdoll(transform, vRagdoll);
			Destroy(gameObject);
		} else {
			c = 1;
			Tem = Time.time + 0.2f;
		}
	}
	if (vColisionando.gameObject.name == "ScripEscalerax") //Si choca contra "ScripEscalerax" pasa el control a la escalera
	{
		transform.rotation = Quaternion.Euler(0, 0, 0);
		Escalera.enabled = true;
		enabled = false;
		Destroy(this);
	}
}
}
