/*
 * Runs a tutorial runner character each frame. Swipes or W/A/S/D presses trigger lane changes,
 * jumps and crouches, which set flags and end-time timers. Update then turns those into a
 * CharacterController move plus wall-run, fall and respawn logic. The target lane is held in posx,
 * and each timer is compared against Time.time. Named trigger volumes teleport the player between
 * sections or load the menu scene.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	private bool doblari;
	private bool doblard;
	private bool Agacha;
	private bool correr;
	private bool Caerse;
	private bool CorrerPared;
	private bool PararCaida;
	private bool Muerte;
	/// <summary>
	/// sped is the forward speed, jump is the upward speed during a jump window and gravy is the
	/// vertical speed otherwise; Update and the actions overwrite all three as states change.
	/// </summary>
	private int sped = 10,gravy = -10,jump = 8;
	/// <summary>
	/// n is reset to 0 when a touch begins and set to 1 once a swipe fires, so one touch yields at
	/// most one action.
	/// </summary>
	private int n;
	private float a;
	private float b;
	/// <summary>
	/// posx is the x of the target lane; each lane change shifts it by 5.
	/// </summary>
	private float posx;
	private float ts;
	private float tieaga;
	private float tiecorpar;
	private float tiecaida;
	public CharacterController controller;
	public Transform vRagdoll;
	public Camara Camara;
	public Sonido Sonido;
	public PersoRot02 Escalera;
	private Vector3 MoverDir = Vector3.zero;
	void Start () {	
	posx = transform.position.x;
	// Resets the stored "CanecasRun" preference to 0 whenever this component starts.
	PlayerPrefs.SetInt("CanecasRun", 0);
	}
	void Update () {
		for (int i=0; i < Input.touchCount; i++) {
			if (Input.GetTouch (i).phase == TouchPhase.Began) {		
				n=0;
				a = Input.GetTouch (i).position.x;
				b= Input.GetTouch(i).position.y;
			}
			// A move more than 30 pixels from the touch start fires one gesture; horizontal checks
			// come first, so a swipe 40 right and 40 up counts as a right turn.
			if ((Input.GetTouch (i).phase == TouchPhase.Moved)&(n==0)) {
				if (Input.GetTouch (i).position.x > (a + 30)) {
					DoblarD ();
					n=1;
				} else if (Input.GetTouch (i).position.x < (a - 30)) {
					DoblarI ();
					n=1;
				} else if (Input.GetTouch (i).position.y > (b + 30)) {
					Saltar ();
					n=1;
				} else if (Input.GetTouch (i).position.y < (b - 30)) {
					Agacharce ();
					n=1;
				}
			}		
		}
		if (Input.GetKeyDown ("a")) {
			 DoblarI ();		
		}
		if (Input.GetKeyDown ("d")) {
			DoblarD ();
		}
		if (Input.GetKeyDown ("w")) {
			Saltar ();		
		}
		if (Input.GetKeyDown ("s")) {
			Agacharce ();			
		}
		// movimiento normal hacia adelante
		MoverDir.z = 1 * sped;
		// While a turn flag is set and x has not yet passed posx, strafe at 15; once past, x speed
		// is the error times 6 (0.5 away gives 3) and both flags clear.
		if (doblari==true && transform.position.x>posx) {
			MoverDir.x = -15;		
		} else if (doblard==true && transform.position.x<posx) {
			MoverDir.x = 15;		
		} else {
			MoverDir.x= (posx - transform.position.x) * 6;
			doblari = false;
			doblard = false;			
		}
		// saltar,se corrige la gravedad y se agrega nuevo valor
		if (ts>Time.time) {
			MoverDir.y = jump;
		} else {
			MoverDir.y = gravy;	
		}
		controller.Move (MoverDir * Time.deltaTime); 
		// Restores the standing collider once the crouch timer has run out.
		if (Agacha==true & tieaga<Time.time) {
			Agacha=false;
			controller.center=new Vector3(0,1.5f,0);
			controller.height=3;
		}
		// After the jump window, if the character is turning but its sideways speed is blocked
		// (below 1 while turning right) and it is airborne, start a 1-second wall run with no
		// gravity and speed 14.
		if (ts<Time.time && ts!=0) {
			if (controller.velocity.x<1 & doblard | controller.velocity.x>-1 & doblari) {				
				if(controller.isGrounded==false & CorrerPared==false){
					tiecorpar = Time.time + 1;
					gravy=0;
					sped=14;
					Caerse = false;
					if (doblari==true) {
						GetComponent<Animation>().CrossFade("CorrerParedI",0.2f);
					}
					if (doblard==true) {
						GetComponent<Animation>().CrossFade("CorrerParedD",0.2f);
					}
					CorrerPared=true;
				}
			}
		}
		// Ends the wall run when its timer expires; clearing ts keeps the wall-run check above
		// from firing again until the next jump.
		if (tiecorpar<Time.time && CorrerPared==true) {
			gravy=-8;
			CorrerPared=false;
				ts=0;		
		}
		// If the character moves sideways freely again during a wall run, zeroing the timer lets
		// the block above end it next frame.
		if (tiecorpar>Time.time) {
			if (controller.velocity.x>1 & doblard | controller.velocity.x<-1 & doblari) {
				tiecorpar=0;
			}
		}
		//parar animacion de caida
		if (Caerse==true && controller.isGrounded && Agacha){
			Caerse=false;		
		}
		// Landing after tiecaida without crouching marks death, while crouching on landing cancels
		// the fall.
		if (Caerse && tiecaida < Time.time && controller.isGrounded==true && !Agacha){
			Muerte=true;
		}
		// Back on the ground and idle: restore the run animation, speed and gravity; correr stops
		// this from repeating every frame.
		if (controller.isGrounded==true && correr==false && Agacha==false && !GetComponent<Animation>().IsPlaying("DoblarI") && !GetComponent<Animation>().IsPlaying("DoblarD") && CorrerPared==false) {
			GetComponent<Animation>().CrossFade("Correr",0.2f);
			sped=10;
			gravy=-8;
			Caerse=false;
			CorrerPared=false;
			ts=0;
			correr=true;
			Sonido.s=1;
		}
		//animacion caida
		if (controller.isGrounded==false && ts<Time.time && Caerse==false && CorrerPared==false){
			GetComponent<Animation>().CrossFade("CaidaSaltando",0.2f);
			correr=false;
			Caerse=true;
			tiecaida=Time.time+0.8f;
			sped=8;
		}
		// && binds before ||, so Muerte alone also triggers the respawn.
		if (tiecaida+1 < Time.time && Caerse == true || Muerte == true) {
			posx=5;
			transform.position=new Vector3(5,50,370);
			correr=false;
			Caerse=false;
			Muerte=false;		
		}
	}
	/// <summary>
	/// Only the first press counts until the turn finishes; if crouching, the crouch collider is
	/// kept and its timer restarted at 0.5 s.
	/// </summary>
	void DoblarI() {
		if (doblari == false) {
			doblari=true;
			doblard=false;
			posx=posx-5;		
			correr=false;

			if(controller.isGrounded==true){
				GetComponent<Animation>().CrossFade ("DoblarI",0.2f);			
			}
			if (Agacha==true) {
				Agacha=true;
				tieaga=Time.time+0.5f;
				controller.height=1;
				controller.center=new Vector3(0,0.4f,0);
				sped=8;
				GetComponent<Animation>().CrossFade("AgacharI", 0.2f);
			}
		}
	}
	void DoblarD () {
		if (doblard==false) {
			doblard=true;
			doblari=false;
			posx=posx+5;
			correr=false;
			if(controller.isGrounded==true){
			GetComponent<Animation>().CrossFade ("DoblarD",0.2f);
			}
			if (Agacha==true) {
				Agacha=true;
				tieaga=Time.time+0.5f;
				controller.height=1;
				controller.center=new Vector3(0,0.4f,0);
				sped=8;
				GetComponent<Animation>().CrossFade("AgacharD", 0.2f);
			}
		}
	}
	/// <summary>
	/// Jumps only when grounded, opening a 0.3 s rise window.
	/// </summary>
	void Saltar() {
		if (controller.isGrounded==true) {			
			ts=0.3f+Time.time;		
			sped=8;
			correr=false;
			GetComponent<Animation>().Rewind("Saltar0");
			GetComponent<Animation>().CrossFade("Saltar0",0.2f);
			Sonido.s=2;
		}
	}
	/// <summary>
	/// On the ground this crouches for 0.6 s; while falling it instead brakes the fall with gravity
	/// -16, and the crouch flag then cancels the fall on landing.
	/// </summary>
	void Agacharce() {
		if (Agacha==false & controller.isGrounded) {
			correr=false;
			Agacha=true;                          
			tieaga=Time.time+0.6f;
			controller.height=1;
			controller.center = new Vector3(0,0.4f,0);
			sped=10;
			GetComponent<Animation>().Rewind("Agacharse");
			GetComponent<Animation>().CrossFade("Agacharse",0.2f);
			Sonido.s=3;
		}
		if (Agacha==false && controller.isGrounded==false && Caerse==true) {
			Agacha=true;                          
			tieaga=Time.time+0.6f;
			controller.height=1;
			controller.center = new Vector3(0,0.4f,0);
			gravy=-16;
			GetComponent<Animation>().Rewind("PararCaida");
			GetComponent<Animation>().CrossFade("PararCaida",0.2f);
			Sonido.s=4;
		}
	}		
	/// <summary>
	/// Each named trigger moves the player to a fixed x and z, keeping y, and resets the target
	/// lane to 5; "Fin" loads the MenuLevels scene.
	/// </summary>
	void OnTriggerEnter(Collider vColisionando){
		if (vColisionando.gameObject.name=="Doblar") {
			transform.position = new Vector3(0,transform.position.y,0);
			posx=5;
		}
		if (vColisionando.gameObject.name=="Abajo" && Agacha==false) {
			transform.position = new Vector3(5,transform.position.y,73);
			posx=5;
		}
		if (vColisionando.gameObject.name=="AbajoAlado") {
			transform.position = new Vector3(0,transform.position.y,109);
			posx=5;
		}
		if (vColisionando.gameObject.name=="Arriba") {
			transform.position = new Vector3(5,transform.position.y,180);
			posx=5;
		}
		if (vColisionando.gameObject.name=="AladoArriba") {
			transform.position = new Vector3(5,transform.position.y,215);
			posx=5;
		}
		if (vColisionando.gameObject.name=="CorrerPared") {
			transform.position = new Vector3(5,transform.position.y,284);
			posx=5;
		}
		if (vColisionando.gameObject.name=="Fin") {
			Application.LoadLevel ("MenuLevels");
			posx=5;
		}
	}
}
