/*
 * Drives a runner character each frame. Touch swipes or the A/D/W/S keys call lane-change, jump
 * and crouch methods, which set flags and Time.time deadlines that Update turns into one
 * CharacterController move. Forward speed runs along world z and x is pulled toward a lane target,
 * posx. Vertical speed is the jump value until the jump timer ts passes, and the gravity value
 * after that. Expiring timers end crouches, wall runs and falls. A stalled forward speed, a long
 * fall or a fatal landing swaps in a posed ragdoll and destroys the character, and triggers
 * collect coins or hand control to the Escalera component.
 */
using UnityEngine;

public class Personaje : MonoBehaviour {
    /// <summary>
    /// Lane change in progress to the left or to the right; the turn methods keep at most one of
    /// them true, and Update clears both once x reaches posx.
    /// </summary>
    private bool doblari;
    private bool doblard;
    private bool Agacha;
    private bool correr;
    private bool Caerse;
    private bool CorrerPared;
    private bool PararCaida;
    private bool Muerte;

    /// <summary>
    /// Forward speed: 10 while running, 8 after a jump or fall, 14 during a wall run.
    /// </summary>
    private int sped = 10;
    /// <summary>
    /// Vertical speed used whenever no jump is rising: -10 at first, -8 after landing or after a
    /// wall run ends, and 0 during a wall run.
    /// </summary>
    private int gravy = -10;
    private int jump = 8;
    /// <summary>
    /// Swipe latch shared by all touches: 0 when a touch begins and 1 once an action fires, so one
    /// drag triggers at most one action.
    /// </summary>
    private int n;

    private float a, b, posx;
    /// <summary>
    /// Time.time deadlines for the jump rise, the end of a crouch, the end of a wall run, and the
    /// point where a fall becomes fatal.
    /// </summary>
    private float ts, tieaga, tiecorpar, tiecaida;

    private Vector3 MoverDir = Vector3.zero;

    public CharacterController controller;
    public Transform vRagdoll;
    public Camara Camara;
    public Sonido Sonido;
    public PersoRot02 Escalera;
    public GameObject CamaraPrincipal;
    public GameObject CamaraMuerte;
    public GameObject CamaraSalto;


    void Start() {
        // The starting x is the first lane target; each lane change shifts it by 5 units.
        posx = transform.position.x;
        // The per-run coin count starts at zero; coin pickups increment it together with the
        // lifetime total.
        PlayerPrefs.SetInt("CanecasRun", 0);
    }
    void Update() {
        int i = 0;

        while (i < Input.touchCount) {
            if (Input.GetTouch(i).phase == TouchPhase.Began) {
                n = 0;
                a = Input.GetTouch(i).position.x;
                b = Input.GetTouch(i).position.y;
            }

            if (Input.GetTouch(i).phase == TouchPhase.Moved && n == 0) {
                // Horizontal swipes are tested before vertical ones, so a diagonal drag counts as
                // a lane change. The horizontal threshold is 0.0625 of the screen height (67.5 px
                // at 1080 high), and the vertical threshold is 0.0351 of the width (about 67 px at
                // 1920 wide).
                if (Input.GetTouch(i).position.x > a + (Screen.height * 0.0625)) {
                    DoblarD();
                    n = 1;
                } else if (Input.GetTouch(i).position.x < a - (Screen.height * 0.0625)) {
                    DoblarI();
                    n = 1;
                } else if (Input.GetTouch(i).position.y > b + (Screen.width * 0.0351)) {
                    Saltar();
                    n = 1;
                } else if (Input.GetTouch(i).position.y < b - (Screen.width * 0.0351)) {
                    Agacharce();
                    n = 1;
                }
            }
            i += 1;
        }



        if (Input.GetKeyDown("a"))
            DoblarI();
        if (Input.GetKeyDown("d"))
            DoblarD();
        if (Input.GetKeyDown("w"))
            Saltar();
        if (Input.GetKeyDown("s"))
                Agacharce();

        MoverDir.z = 1 * sped;

        // While turning, x moves at 15 units/s until it passes posx. After that it is steered
        // proportionally, so an offset of 0.5 units gives 3 units/s back toward the lane.
        if (doblari && transform.position.x > posx) MoverDir.x = -15;
        else if (doblard && transform.position.x < posx) MoverDir.x = 15;
        else {
            MoverDir.x = (posx - transform.position.x) * 6;
            doblari = false;
            doblard = false;
        }

        // y is not accumulated. It holds a constant upward speed for the 0.3 s after Saltar, then
        // the constant gravity value.
        if (ts > Time.time)MoverDir.y = jump;
        else MoverDir.y = gravy;


        controller.Move(MoverDir * Time.deltaTime);
        // When the crouch timer passes, the full 3-unit capsule centred at 1.5 is restored.
        if (Agacha) {
            if (tieaga < Time.time) {
                Agacha = false;
                controller.center = new Vector3 (0, 1.5f, 0);
                controller.height = 3;
            }
        }

        // After a jump has finished rising, an airborne turn whose sideways velocity stays near
        // zero (blocked) starts a wall run: one second with no vertical motion at speed 14.
        if (ts < Time.time && ts != 0) {
            if ((controller.velocity.x < 1 && doblard) || (controller.velocity.x > -1 && doblari)) {
                if (!controller.isGrounded && !CorrerPared) {
                    tiecorpar = Time.time + 1;
                    gravy = 0;
                    sped = 14;
                    Caerse = false;
                    if (doblari)
                        GetComponent<Animation>().CrossFade("CorrerParedI", 0.2f);
                    if (doblard)
                        GetComponent<Animation>().CrossFade("CorrerParedD", 0.2f);
                    CorrerPared = true;	
                }
            }
        }

        // Clearing ts when the wall run times out stops the wall-run check above from firing again
        // until the next jump.
        if (tiecorpar < Time.time && CorrerPared == true) {
            gravy = -8;
            CorrerPared = false;
            ts = 0;
        }

        // Gaining sideways speed during a wall run means the character has left the wall, so the
        // run ends on the next frame.
        if (tiecorpar > Time.time) {
            if ((controller.velocity.x > 1 && doblard) || (controller.velocity.x < -1 && doblari)) {
                tiecorpar = 0;
            }
        }

        // Landing while crouched cancels the fall, which is how the airborne crouch in Agacharce
        // avoids a fatal landing.
        if (Caerse && controller.isGrounded && Agacha)
            Caerse = false;

        // Landing uncrouched after the 0.8 s fall timer has passed marks death, and the check at
        // the end of Update acts on it.
        if (Caerse && tiecaida < Time.time && controller.isGrounded && !Agacha)
            Muerte = true;
        
        // From 0.8 s into an uncrouched fall the jump camera replaces the main camera; an airborne
        // crouch switches them back.
        if (tiecaida < Time.time && Caerse && !Agacha) {
            CamaraPrincipal.SetActive(false);
            CamaraSalto.SetActive(true);
        }
        
        

        // This runs once per return to running, on the ground and outside crouch, turn clips and
        // wall runs. The correr flag stops it from repeating every frame while speed, gravity and
        // timers are reset.
        if (controller.isGrounded && correr == false && Agacha == false && !GetComponent<Animation>().IsPlaying("DoblarI") && !GetComponent<Animation>().IsPlaying("DoblarD") && !CorrerPared) {
            GetComponent<Animation>()["Correr"].speed = 1.2f;
            GetComponent<Animation>().CrossFade("Correr", 0.2f);
            sped = 10;
            gravy = -8;
            Caerse = false;
            CorrerPared = false;
            ts = 0;
            correr = true;
            Sonido.s = 1;
        }

        // Leaving the ground outside a jump rise or wall run starts a fall with a 0.8 s timer.
        if (!controller.isGrounded && ts < Time.time && !Caerse && !CorrerPared) {
            GetComponent<Animation>().CrossFade("CaidaSaltando", 0.2f);
            correr = false;
            Caerse = true;
            tiecaida = Time.time + 0.8f;
            sped = 8;
        }

        // Because && binds tighter than ||, death comes from one of three causes: forward speed
        // below 1 unit/s, a fall longer than 1.8 s, or Muerte. The ragdoll then takes over the
        // pose, and this object and its cameras are destroyed.
        if (controller.velocity.z < 1 ||(tiecaida + 1 < Time.time && Caerse|| Muerte)) {
            vRagdoll.gameObject.SetActive(true);
            vRagdoll.transform.position = transform.position;
            ActiveRagdoll(this.transform, vRagdoll);
            CamaraMuerte.SetActive(true);
            Destroy(CamaraPrincipal);
            Destroy(CamaraSalto);
            Destroy(gameObject);
        }

    }

    /// <summary>
    /// Shifts the lane target 5 units left. A second left swipe during the same change is ignored,
    /// but a right swipe reverses it. If already crouching, the crouch is renewed for 0.5 s with
    /// the short capsule and a crouch-turn clip.
    /// </summary>
    void DoblarI() 
    {
        if (doblari == false) {
            doblari = true; 
            doblard = false;

             
            posx = posx - 5;
            
            correr = false;

            if (controller.isGrounded)
                GetComponent<Animation>().CrossFade("DoblarI", 0.2f);
            
            if (Agacha) {
                Agacha = true;
                tieaga = Time.time + 0.5f; 

                controller.height = 1;
                controller.center = new Vector3(0, 0.4f, 0);

                sped = 8;
                GetComponent<Animation>().CrossFade("AgacharI", 0.2f);
            }
        }
    }
    /// <summary>
    /// Mirror of DoblarI toward the right lane.
    /// </summary>
    void DoblarD() 
    {
        if(doblard == false) {
            doblard = true;
            doblari = false;
            
            posx = posx + 5;
        
            correr = false;
            if (controller.isGrounded)
                GetComponent<Animation>().CrossFade("DoblarD", 0.2f);

            if (Agacha) {
                Agacha = true;
                tieaga = Time.time + 0.5f;
                
                controller.height = 1;
                controller.center = new Vector3(0, 0.4f, 0);
                    
                sped = 8;
                GetComponent<Animation>().CrossFade("AgacharD", 0.2f);
            }
        }
    }

    /// <summary>
    /// Only a grounded jump starts. ts gives 0.3 s of lift, and once it passes, the wall-run and
    /// fall checks in Update can apply.
    /// </summary>
    void Saltar() 
    {
        if (controller.isGrounded) {
            ts = 0.3f + Time.time;
            sped = 8;
            correr = false;
            GetComponent<Animation>().Rewind("Saltar0");
            GetComponent<Animation>().CrossFade("Saltar0", 0.2f);
            Sonido.s = 2;
        }
    }

    /// <summary>
    /// On the ground this is a 0.6 s crouch with a 1-unit capsule. During a fall it becomes a fast
    /// drop at -16 that restores the main camera. Because it sets Agacha, the landing cancels the
    /// fall instead of marking death.
    /// </summary>
    void Agacharce() 
    {
        if (Agacha == false && controller.isGrounded) {
            correr = false;
            Agacha = true; 
            tieaga = Time.time + 0.6f;
            
            controller.height = 1;
            controller.center = new Vector3(0, 0.4f, 0);
            
            sped = 10;
            GetComponent<Animation>().Rewind("Agacharse");
            GetComponent<Animation>().CrossFade("Agacharse", 0.2f);
            Sonido.s = 3;
        }

        if (Agacha == false && !controller.isGrounded && Caerse) {
            Agacha = true; 
            tieaga = Time.time + 0.6f;
            
            controller.height = 1;
            controller.center = new Vector3(0, 0.4f, 0);
            
            gravy = -16;
            GetComponent<Animation>().Rewind("PararCaida");
            GetComponent<Animation>().CrossFade("PararCaida", 0.2f);
            Sonido.s = 4;
            CamaraSalto.SetActive(false);
            CamaraPrincipal.SetActive(true);
        }
    }

    
    /// <summary>
    /// Recursively copies each bone's position and rotation onto the ragdoll bone of the same name.
    /// Find searches direct children only, so the two hierarchies need matching names at every
    /// level.
    /// </summary>
    void ActiveRagdoll(Transform JaneAnimated, Transform JaneRagdoll) {
        JaneRagdoll.position = JaneAnimated.position;
        JaneRagdoll.rotation = JaneAnimated.rotation;
        foreach (Transform child in JaneRagdoll)
        {
            Transform JaneAnimatedChild = JaneAnimated.Find(child.name);
            ActiveRagdoll(JaneAnimatedChild, child);
        }
    }

    /// <summary>
    /// Enabling Escalera and disabling this component hands movement over, so Update stops running
    /// here.
    /// </summary>
    void OnTriggerEnter (Collider vColisionando) {
        if (vColisionando.gameObject.name == "ScripEscalera") {
            Escalera.enabled = true;
            enabled = false;
        }

        // A coin is destroyed when picked up and counted under both the lifetime key and the
        // per-run key.
        if (vColisionando.gameObject.name == "moneda") {
            Sonido.s = 5;

            Destroy(vColisionando.gameObject);
            PlayerPrefs.SetInt("Canecas", PlayerPrefs.GetInt("Canecas") + 1);
            PlayerPrefs.SetInt("CanecasRun", PlayerPrefs.GetInt("CanecasRun") + 1);
        }
    }
}
