/*
 * Runs the character for a level as a per-frame state machine. Swipes of 30 px or the A/D/W/S keys
 * call lane-change, jump and crouch methods, which set flags and Time.time deadlines that Update
 * turns into one CharacterController move. Motion follows the controller's facing, steers x toward
 * the lane target posx, adds jump lift for 0.3 s and then subtracts gravity, except during a
 * half-second wall run. Everything is skipped unless Time.timeScale is 1 and the character is
 * alive. A stalled forward speed or an overlong fall swaps in a ragdoll after a 0.2 s grace
 * period, and triggers collect coins and stars and end the level.
 */
using UnityEngine;

public class Personaje05 : MonoBehaviour {
    
    private bool doblar;
    private bool doblari;
    private bool doblard;
    private bool Salta;
    private bool Agacha;
    private bool CPared;
    private bool Muerte;
    /// <summary>
    /// While true, touch and key input are ignored but movement continues.
    /// </summary>
    private bool bloqueo;

    /// <summary>
    /// ca allows one crouch turn per crouch: a crouch turn sets it to 1 and an uncrouched landing
    /// resets it to 0.
    /// </summary>
    private int ta, taa, ca, est, fra, tm, dir, NumEstrellas, canecas; 

    private float ts, tieanim, tiecaida;
    private float TCorrerPared;
    private float n;
    private float a, b, posx;
    /// <summary>
    /// Earliest time death may trigger. It is set 0.2 s ahead at Start and on every paused frame,
    /// so the first frames and the frames after resuming, when the controller has no velocity yet,
    /// cannot count as a stall.
    /// </summary>
    private float IniciarMuerte;
    
    public int sped = 10;
    /// <summary>
    /// Gravity is a positive amount subtracted from y: 8 normally, 15 during a stopped-fall drop,
    /// and 0 during a wall run.
    /// </summary>
    public int gravy = 8;
    public float Jum = 8;

    private Vector3 RotrDir = Vector3.zero;
    private Vector3 MoverDir = Vector3.zero;
    
    public CharacterController controller;
    public Transform vRagdoll;
    public Camara CamaraCon;
    public Sonido AudioCon;
    public AudioSource Moneda;
    public PersoRot02 Escalera;

    private bool caminar = true;
    /// <summary>
    /// Marks a stopped-fall drop in progress, so the 15 gravity is not reset to 8 until landing.
    /// </summary>
    private bool Pcaida = true;
    
    private int id = 1;
    
    /// <summary>
    /// Crouch end time. Starting at 0.5 means the wall-run check, which waits until tieaga + 0.5,
    /// is blocked only during the first second.
    /// </summary>
    float tieaga = 0.5f;
    float s = 1f;
    

    void Start() {
        posx = transform.position.x;
        canecas = PlayerPrefs.GetInt("Canecas");
        IniciarMuerte = Time.time + 0.2f;
    }
    void Update()  {

        // While paused, p is set to 1 on the audio component and the death grace time keeps moving
        // forward.
        if(Time.timeScale == 0) {
            AudioCon.p = 1;
            IniciarMuerte = Time.time + 0.2f;
        }

        if (Time.timeScale == 1) {
            AudioCon.p = 0;
            if (!Muerte) {
                int i = 0;

                if (!bloqueo) {
                    while (i < Input.touchCount) {
                        if (Input.GetTouch(i).phase == TouchPhase.Began) {
                            n = 0;
                            a = Input.GetTouch(i).position.x;
                            b = Input.GetTouch(i).position.y;
                        }

                        if (Input.GetTouch(i).phase == TouchPhase.Moved && n == 0) {
                            if (Input.GetTouch(i).position.x > a + 30) { 
                                DoblarD();
                                n = 1; 
                            }
                            else if (Input.GetTouch(i).position.x < a - 30) { 
                                DoblarI();
                                n = 1; 
                            }
                            else if (Input.GetTouch(i).position.y > b + 30) {
                                Saltar();
                                n = 1;
                            }
                            else if (Input.GetTouch(i).position.y < b - 30)  {
                                Agacharce(); 
                                n = 1;
                            }
                        }

                        i += 1;
                    }
                }

                if (bloqueo==false) {
                    if(Input.GetKeyDown("a"))
                        DoblarI();

                    if(Input.GetKeyDown("d")) 
                        DoblarD();
                    
                    if(Input.GetKeyDown("w"))
                        Saltar();
                    
                    if(Input.GetKeyDown("s")) 
                        Agacharce();
                }

                // Speed follows the controller's facing, and the jump and gravity terms below are
                // added to the y component of that vector rather than replacing it.
                MoverDir = controller.transform.forward * sped;


                // Lane steering applies only while doblar is set. A ground crouch clears it, so x
                // keeps just the forward component until a crouch turn or a landing sets it again.
                if (doblar) {
                    if (doblari && transform.position.x > posx) MoverDir.x = -15;
                    else if (doblard && transform.position.x < posx) MoverDir.x = 15;
                    else {
                        MoverDir.x = (posx - transform.position.x) * 6;
                        doblari = false;
                        doblard = false;
                    }
                }

                // Lift is added only during the 0.3 s rise. Gravity is then subtracted only
                // outside a wall run, because a future TCorrerPared skips the gravity block.
                if (ts > Time.time) 
                    MoverDir.y += Jum;
                
                // A blocked sideways motion in the air after the rise starts a wall run. It can
                // happen once per airtime, since TCorrerPared is cleared only by landing or by
                // leaving the wall, and not within 0.5 s after a crouch ends.
                if (ts < Time.time && ts != 0) {
                    if ((controller.velocity.x < 1 && doblard) || (controller.velocity.x > -1 && doblari)) {
                        if (!controller.isGrounded && TCorrerPared == 0 && tieaga + 0.5f < Time.time) {
                            CorrerPared();
                        }
                    }
                }
            
                // Outside a wall run, gravity is normally reset to 8, but Pcaida keeps the
                // stopped-fall value. For example, facing flat forward at speed 10, y becomes -8
                // per second.
                if (ts < Time.time && TCorrerPared < Time.time) {
                    if (!Pcaida)
                        gravy = 8;
                    CPared = false;
                    MoverDir.y -= gravy;
                }

                if (tieaga < Time.time && Agacha) 
                    Agacha = false;
                
                controller.Move (MoverDir * Time.deltaTime);

                // An uncrouched landing resets every movement state to running defaults, including
                // the full capsule and the crouch-turn allowance. A landing while crouched waits
                // for the crouch timer to run out on a later frame.
                if (controller.isGrounded) {
                    tiecaida = 0;
                    
                    if (!Agacha) {
                        caminar = true;
                        doblar = true;
                        ts = 0;
                        sped = 10;
                        gravy = 8;

                        controller.center = new Vector3 (0, 1.5f, 0);
                        controller.height = 3;
                        
                        ca = 0;

                        CPared = false;
                        TCorrerPared = 0;
                        
                        AudioCon.s = 1;

                        Pcaida = false;
                    }
                }

                // Sideways speed above 1 unit/s means the wall was left, so gravity returns.
                if (CPared) {
                    if (controller.velocity.x > 1 || controller.velocity.x < -1 ) {
                        gravy = 8;
                        CPared = false;
                        TCorrerPared = 0;
                    }
                }

                // The first airborne frame outside a jump rise or wall run starts a 1 s fall
                // timer. tiecaida stays nonzero until landing, so this runs only once per fall.
                if (ts < Time.time && !controller.isGrounded && tiecaida == 0 && !CPared) {
                    caminar = false;
                    sped = 8;
                    tiecaida = Time.time + 1;

                }

                // The running clip starts only when no jump, crouch or turn clip is playing, so
                // those clips finish first.
                if (caminar && !GetComponent<Animation>().IsPlaying("Correr") && !GetComponent<Animation>().IsPlaying("Saltar0") && !GetComponent<Animation>().IsPlaying("Agacharse") && !GetComponent<Animation>().IsPlaying("AgacharI") && !GetComponent<Animation>().IsPlaying("AgacharD") && !GetComponent<Animation>().IsPlaying("DoblarI") && !GetComponent<Animation>().IsPlaying("DoblarD")) {
                    GetComponent<Animation>().CrossFade ("Correr",0.2f);
                }

                // A jump past its rise blends into the jump-fall clip. Airborne without a jump
                // clip, such as after walking off an edge, blends into the plain fall clip.
                if (ts < Time.time && !CPared && !controller.isGrounded && GetComponent<Animation>().IsPlaying ("Saltar0") && !GetComponent<Animation>().IsPlaying ("Caida") && !GetComponent<Animation>().IsPlaying ("PararCaida")) {
                    GetComponent<Animation>().CrossFade ("CaidaSaltando",0.2f);
                }
                
                if (ts < Time.time && !CPared && !controller.isGrounded && !GetComponent<Animation>().IsPlaying("Saltar0") && !GetComponent<Animation>().IsPlaying("CaidaSaltando") && !GetComponent<Animation>().IsPlaying("PararCaida")) {
                    GetComponent<Animation>().CrossFade ("Caida",0.2f);
                }

                // Because && binds tighter than ||, death comes from either forward speed below 1
                // unit/s or a fall timer expiring in the air outside a wall run. The timer is 1 s,
                // or 0.3 s after a stopped fall. Both causes wait for the grace time.
                if (controller.velocity.z < 1 || tiecaida < Time.time && ts < Time.time && !controller.isGrounded && !CPared) {
                    if (IniciarMuerte < Time.time) {
                        vRagdoll.gameObject.SetActive(true);
                        vRagdoll.transform.position = transform.position;
                        ActiveRagdoll(this.transform, vRagdoll);
                        Muerte = true;
                        Destroy (gameObject);
                    }
                }
            }
        }
    }



    /// <summary>
    /// On the ground, an uncrouched left turn moves the target 5 left once per change. A crouched
    /// turn, allowed once per crouch, moves it only while x &lt; posx + 2 (posx 0 and x 0 gives -5;
    /// x 3 leaves it at 0), re-enables steering and extends the crouch by 0.4 s. A left swipe
    /// during a right wall run leaves the wall and restores gravity.
    /// </summary>
    void DoblarI() {
        
        if (controller.isGrounded) {
            if (Agacha==false && doblari==false) {
                doblari = true;
                doblard = false;

                posx -= 5;
                GetComponent<Animation>().CrossFade("DoblarI", 0.2f);  
            }

            if (Agacha && ca == 0) {
                if (posx + 2 > transform.position.x)
                    posx -= 5;


                doblar = true;

                tieaga = Time.time + 0.4f;
                ca = 1;
                GetComponent<Animation>().CrossFade ("AgacharI",0.2f);
            }
        }

        if (CPared && doblard) {
            gravy = 8;
            CPared = false;
            posx -= 5.0f;
        }
    }
    /// <summary>
    /// Mirror of DoblarI toward the right. The crouched turn moves posx only while x &gt; posx - 2,
    /// and a right swipe during a left wall run leaves the wall.
    /// </summary>
    void DoblarD() {
        
        if (controller.isGrounded) {
            if(Agacha==false && doblard==false) {
                doblard = true;
                doblari = false;

                posx += 5; 
                GetComponent<Animation>().CrossFade("DoblarD",0.2f);
            }

            if (Agacha && ca == 0) {
                if (posx - 2 < transform.position.x)
                    posx += 5;
                
                
                doblar = true;

                tieaga = Time.time + 0.4f;
                ca = 1;
                GetComponent<Animation>().CrossFade ("AgacharD",0.2f);
            }
        }

        if (CPared && doblari) {
            gravy = 8;
            CPared = false;
            posx += 5.0f;
        }
    }

    /// <summary>
    /// Grounded only: 0.3 s of lift via ts, speed 12 for the airtime, and caminar cleared so the
    /// running clip cannot override the jump clip until landing.
    /// </summary>
    void Saltar() {
        if (controller.isGrounded) {
            caminar = false;

            ts = 0.3f + Time.time;
            sped = 12;

            GetComponent<Animation>().Rewind("Saltar0");
            GetComponent<Animation>().CrossFade("Saltar0", 0.2f);
            
            AudioCon.s = 2;
        }
    }

    /// <summary>
    /// On the ground this is a 0.5 s crouch with steering off. In the air after the rise it becomes
    /// a stopped fall with gravity 15, and it cuts the fall timer to 0.3 s, so the character must
    /// land within that time or the death check fires.
    /// </summary>
    void Agacharce() {
        if (Agacha == false && controller.isGrounded) {
            doblar = false;
            Agacha = true; 
            tieaga = Time.time + 0.5f;
            
            controller.height = 1;
            controller.center = new Vector3(0, 0.4f, 0);
        
            GetComponent<Animation>().Rewind("Agacharse");
            GetComponent<Animation>().CrossFade("Agacharse", 0.2f);
            AudioCon.s = 3;
        }

        if (Agacha == false && !controller.isGrounded && ts < Time.time) {
            tiecaida = Time.time + 0.3f;
            Pcaida = true;
            Agacha = true; 
            gravy = 15;
            tieaga = Time.time + 0.5f;
            
            controller.height = 1;
            controller.center = new Vector3(0, 0.4f, 0);

            GetComponent<Animation>().CrossFade("PararCaida", 0.2f);
            AudioCon.s = 4;
        }
    }

    /// <summary>
    /// Starts a 0.5 s wall run with gravity suspended. The clip is chosen from the current
    /// lane-change direction.
    /// </summary>
    void CorrerPared() {
        TCorrerPared = Time.time + 0.5f;
        gravy = 0;
        CPared = true;
    

        if (doblard)
            GetComponent<Animation>().CrossFade("CorrerParedD", 0.2f);
        if (doblari) 
            GetComponent<Animation>().CrossFade("CorrerParedI", 0.2f);
    }

    /// <summary>
    /// Copies the current pose onto the ragdoll bone by bone, matching names level by level.
    /// </summary>
    void ActiveRagdoll(Transform JaneAnimated, Transform JaneRagdoll) {
        JaneRagdoll.position = JaneAnimated.position;
        JaneRagdoll.rotation = JaneAnimated.rotation;
        foreach (Transform child in JaneRagdoll) {
            Transform JaneAnimatedChild = JaneAnimated.Find(child.name);
            ActiveRagdoll(JaneAnimatedChild, child);
        }
    }

    void OnTriggerEnter (Collider vColisionando)  {
        if (vColisionando.gameObject.name == "ScripEscalera") {
            Escalera.enabled = true;
            this.enabled = false;
        }

        // The coin total is kept in the field loaded at Start and written back whole on each
        // pickup.
        if (vColisionando.gameObject.name == "moneda") {
            Moneda.GetComponent<AudioSource>().Play();
            Destroy (vColisionando.gameObject);
            canecas=canecas+1;
            PlayerPrefs.SetInt("Canecas",canecas);
        }

        // Stars are counted for this run only, in memory.
        if (vColisionando.gameObject.name == "Estrella") {
            NumEstrellas = NumEstrellas + 1;
            Destroy (vColisionando.gameObject);
            print ("Numero de estrellas" + NumEstrellas);
        }

        // At the level end, Estrellas04 is raised only when this run beat the stored count. Fin is
        // set to 4 before the scene named prueba loads.
        if (vColisionando.gameObject.name == "Fin") {
            if (PlayerPrefs.GetInt ("Estrellas04") < NumEstrellas) {
                PlayerPrefs.SetInt ("Estrellas04", NumEstrellas);
            }

            PlayerPrefs.SetInt("Fin", 4);
            Application.LoadLevel ("prueba");
        }
    }
}
