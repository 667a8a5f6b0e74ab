// Plays the host's part: builds a scene of the game from plain boxes, with the scripts attached and
// wired as the scene would wire them, and runs it frame by frame from commands typed on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Escenas
{
    // Builds the named scene in place of the current one; false for a scene that the game doesn't hold.
    public static bool Construir(string nombre)
    {
        // Every new GameObject adds itself to Engine.objects, so the builders below only create
        // objects. Emptying the list first means that even an unknown name, which returns false,
        // leaves no object of the old scene behind.
        Engine.objects.Clear();
        // Set before building so that, after each frame, Main can detect a LoadLevel call by
        // comparing loadedLevelName with the scene it built.
        Application.loadedLevelName = nombre;
        switch (nombre)
        {
            case "MenuLevels": MenuLevels(); return true;
            case "prueba": Prueba(); return true;
            case "Tutorial": Tutorial(); return true;
            case "Nivel": Nivel(); return true;
            case "Nivel05": Nivel05(); return true;
        }
        return false;
    }

    // A box with a collider, centred on x, y, z.
    static GameObject Caja(string nombre, float x, float y, float z, float sx, float sy, float sz, bool trigger = false)
    {
        GameObject g = new GameObject(nombre);
        g.transform.position = new Vector3(x, y, z);
        BoxCollider b = g.AddComponent<BoxCollider>();
        // Sizes are full extents, which the collider halves. Suelo at y -0.5 with sy 1 spans y -1
        // to 0, and its top at y 0 is where the runner's feet start.
        b.size = new Vector3(sx, sy, sz);
        // A trigger box never stops CharacterController.Move. It only makes Move send
        // OnTriggerEnter to the runner and to the box when the runner enters it.
        b.isTrigger = trigger;
        return g;
    }

    /// <summary>
    /// The text object has no collider, so a click command naming it does nothing; Estado prints
    /// its text in quotes.
    /// </summary>
    static TextMesh Texto(string nombre, float x)
    {
        GameObject g = new GameObject(nombre);
        g.transform.position = new Vector3(x, -1, 0);
        return g.AddComponent<TextMesh>();
    }

    static void MenuLevels()
    {
        for (int i = 0; i < 5; i++)
        {
            // The buttons are named Nivel1 to Nivel5 and sit 3 apart on x, from 0 to 12.
            GameObject boton = Caja("Nivel" + (i + 1), i * 3, 0, 0, 2, 2, 1);
            // The Renderer makes Estado print the button's material colour, which reads white
            // until a script sets _Color.
            boton.AddComponent<Renderer>();
            DesbloqueLevel d = boton.AddComponent<DesbloqueLevel>();
            // nivelanterior gets the loop index, 0 for Nivel1 up to 4 for Nivel5.
            d.nivelanterior = i;
            // A click command checks that this collider is enabled before it sends the button
            // OnMouseUp.
            d.Colicionador = boton.GetComponent<BoxCollider>();
        }
        Graficos graficos = Caja("Graficos", 0, -4, 0, 2, 2, 1).AddComponent<Graficos>();
        graficos.Texto = Texto("TextoGraficos", 0).gameObject;
        Sonido0 sonido = Caja("Sonido", 4, -4, 0, 2, 2, 1).AddComponent<Sonido0>();
        sonido.Texto = Texto("TextoSonido", 4).gameObject;
        sonido.Config = new GameObject("Config");
        Caja("Exit", 8, -4, 0, 2, 2, 1).AddComponent<Exit>();
    }

    static void Prueba()
    {
        Estrella e = new GameObject("Estrella").AddComponent<Estrella>();
        e.EstrellasLevel = "Estrellas04";
        GameObject[] estrellas = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            estrellas[i] = new GameObject("Estrella" + (i + 1));
            estrellas[i].transform.position = new Vector3(i * 2, 0, 0);
            estrellas[i].AddComponent<RotEstrella>().velocidad = 90;
            // Inactive at the start, so Estado prints them as hidden, and Engine.Frame runs no
            // Start or Update of their RotEstrella until they are activated.
            estrellas[i].SetActive(false);
        }
        e.Estrella1 = estrellas[0];
        e.Estrella2 = estrellas[1];
        e.Estrella3 = estrellas[2];
    }

    static void Huesos(Transform raiz)
    {
        GameObject cadera = new GameObject("Cadera"), cabeza = new GameObject("Cabeza");
        cadera.transform.position = raiz.position + new Vector3(0, 1, 0);
        cabeza.transform.position = raiz.position + new Vector3(0, 2.5f, 0);
        // Positions are set before parenting because, once Cadera is Cabeza's parent, setting
        // Cadera's position would drag Cabeza by the same offset. With raiz at (5, 0, 0), Cadera
        // ends at (5, 1, 0) and Cabeza at (5, 2.5, 0).
        cadera.transform.SetParent(raiz);
        cabeza.transform.SetParent(cadera.transform);
    }

    /// <summary>
    /// Each sound gets its own object, so Estado marks that object as sounding while its source
    /// plays.
    /// </summary>
    static AudioSource Audio(string nombre) => new GameObject(nombre).AddComponent<AudioSource>();

    // The runner, named Capsule, with its bones, its sound player, its hidden ragdoll and a camera following it.
    static GameObject Corredor(float x, out Sonido sonido, out Transform ragdoll, out Camara camara)
    {
        GameObject c = new GameObject("Capsule");
        c.transform.position = new Vector3(x, 0, 0);
        CharacterController cc = c.AddComponent<CharacterController>();
        // With center y 1.5 and height 3, the controller's box spans y 0 to 3 above the object's
        // position, so its feet rest on a floor whose top is at y 0.
        cc.center = new Vector3(0, 1.5f, 0);
        cc.height = 3;
        c.AddComponent<Animation>();
        Huesos(c.transform);
        GameObject r = new GameObject("Ragdoll");
        // The ragdoll is a separate, unparented object at the origin with the same bones; while it
        // is inactive, it and its bones print as hidden.
        Huesos(r.transform);
        r.SetActive(false);
        ragdoll = r.transform;
        sonido = new GameObject("Sonido").AddComponent<Sonido>();
        sonido.Correr = Audio("AudioCorrer");
        sonido.Saltar = Audio("AudioSaltar");
        sonido.Agacharse = Audio("AudioAgacharse");
        sonido.PararCaida = Audio("AudioPararCaida");
        sonido.Moneda = Audio("AudioMoneda");
        GameObject cam = new GameObject("CamaraPrincipal");
        // The camera starts at the runner's position; capsula is the reference that ties it to the
        // runner.
        cam.transform.position = c.transform.position;
        camara = cam.AddComponent<Camara>();
        camara.capsula = c;
        return c;
    }

    static void Tutorial()
    {
        GameObject c = Corredor(0, out Sonido sonido, out Transform ragdoll, out Camara camara);
        Tutorial t = c.AddComponent<Tutorial>();
        t.controller = c.GetComponent<CharacterController>();
        t.vRagdoll = ragdoll;
        t.Camara = camara;
        t.Sonido = sonido;
        // Suelo spans x -2.5 to 12.5 and z -5 to 355 with its top at y 0, so every box below sits
        // on or over it, each lying across the course at its z.
        Caja("Suelo", 5, -0.5f, 175, 15, 1, 360);
        Caja("Doblar", 0, 1.5f, 30, 5, 3, 1, true);
        Caja("Abajo", 5, 2, 90, 5, 2, 1, true);
        Caja("AbajoAlado", 5, 1.5f, 140, 5, 3, 1, true);
        Caja("Arriba", 5, 0.5f, 195, 15, 1, 1, true);
        Caja("AladoArriba", 0, 1.5f, 250, 5, 3, 1, true);
        // Pared is solid, covering x 8 to 9, y 0 to 6 and z 290 to 330, so Move stops the runner
        // against its side. CorrerPared, a trigger from z 305 to 315, lies beside it.
        Caja("Pared", 8.5f, 3, 310, 1, 6, 40);
        Caja("CorrerPared", 5, 0.5f, 310, 5, 1, 10, true);
        Caja("Fin", 5, 1.5f, 345, 15, 3, 1, true);
    }

    static void Nivel()
    {
        GameObject c = Corredor(5, out Sonido sonido, out Transform ragdoll, out Camara camara);
        Personaje p = c.AddComponent<Personaje>();
        PersoRot02 r = c.AddComponent<PersoRot02>();
        // Disabled, so Engine.Frame skips its Start and Update until it is enabled. Messages sent
        // with SendMessage, such as OnTriggerEnter, still reach it.
        r.enabled = false;
        // These chained assignments give both scripts the same controller, ragdoll, camera and
        // sound player, and just after, each script is set as the other's Escalera.
        p.controller = r.controller = c.GetComponent<CharacterController>();
        p.vRagdoll = r.vRagdoll = ragdoll;
        p.Camara = r.CamaraCon = camara;
        p.Sonido = r.AudioCon = sonido;
        p.Escalera = r;
        r.Escalera = p;
        p.CamaraPrincipal = camara.gameObject;
        // CamaraSalto and CamaraMuerte are empty objects, inactive at the start.
        p.CamaraSalto = new GameObject("CamaraSalto");
        p.CamaraSalto.SetActive(false);
        p.CamaraMuerte = new GameObject("CamaraMuerte");
        p.CamaraMuerte.SetActive(false);
        Caja("Suelo", 5, -0.5f, 22.5f, 15, 1, 55);
        Caja("moneda", 5, 1, 8, 1, 1, 1, true);
        Caja("moneda", 5, 1, 12, 1, 1, 1, true);
        // Bloque is solid and covers x -2.5 to 2.5, so the runner, whose box spans x 4.5 to 5.5 at
        // the start, is clear of it.
        Caja("Bloque", 0, 1.5f, 16, 5, 3, 2);
        Caja("Pared", 8.5f, 3, 30, 1, 6, 20);
        // A gap from z 50 to 52, then the corner section: CasE ahead, the way on to the right.
        Caja("Suelo", 23.75f, -0.5f, 101, 52.5f, 1, 98);
        // This floor's x range, -2.5 to 50, takes in the triggers placed further along x below.
        Caja("ScripEscalera", 5, 1.5f, 60, 15, 3, 1, true);
        Caja("CasE", 5, 1.5f, 80, 15, 3, 1, true);
        // The two CondE triggers stand side by side at x 25 and 26, each 15 long in z from 65 to
        // 80, so a runner moving along +x enters them one after the other.
        Caja("CondE", 25, 1.5f, 72.5f, 1, 3, 15, true);
        Caja("CondE", 26, 1.5f, 72.5f, 1, 3, 15, true);
        Caja("ScripEscalerax", 35, 1.5f, 72.5f, 1, 3, 15, true);
        // Bien gets its own script, so each OnTriggerEnter from Move runs there as well as on the
        // runner.
        Caja("Bien", 23.75f, 1.5f, 120, 52.5f, 3, 1, true).AddComponent<Bien>();
    }

    static void Nivel05()
    {
        GameObject c = Corredor(5, out Sonido sonido, out Transform ragdoll, out Camara camara);
        Personaje05 p = c.AddComponent<Personaje05>();
        p.controller = c.GetComponent<CharacterController>();
        p.vRagdoll = ragdoll;
        p.CamaraCon = camara;
        p.AudioCon = sonido;
        // Personaje05 gets a Moneda source of its own, separate from the one in its Sonido player.
        p.Moneda = Audio("Moneda");
        Caja("Suelo", 5, -0.5f, 30, 15, 1, 70);
        Caja("moneda", 5, 1, 8, 1, 1, 1, true);
        // Three Estrella triggers lie between z 15 and 25: two at the runner's x of 5 and one at x
        // 0.
        Caja("Estrella", 5, 1, 15, 1, 1, 1, true);
        Caja("Estrella", 0, 1, 20, 1, 1, 1, true);
        Caja("Estrella", 5, 1, 25, 1, 1, 1, true);
        Caja("Fin", 5, 1.5f, 40, 15, 3, 1, true);
    }
}

public static class Programa
{
    /// <summary>
    /// An object counts as shown only when it and every ancestor up the parent chain are active.
    /// The ragdoll's bones, though active themselves, print as hidden while Ragdoll is inactive.
    /// </summary>
    static bool Visible(GameObject g) =>
        g.activeSelf && (g.transform.parent == null || Visible(g.transform.parent.gameObject));

    // What a player sees of an object.
    static string Estado(GameObject g)
    {
        if (!Visible(g)) return g.name + " hidden";
        // Vector3 prints with one decimal, so a movement under 0.05 may not show as a change.
        string s = g.name + " " + g.transform.position;
        float giro = g.transform.eulerAngles.y;
        // Euler angles come in 0 to 360, so a turn just below zero, say 359.6, rounds to 360 and
        // is left out like 0; 90.2 prints as facing 90.
        if (Math.Round(giro) % 360 != 0) s += " facing " + giro.ToString("F0", CultureInfo.InvariantCulture);
        if (g.GetComponent<TextMesh>() != null) s += " \"" + g.GetComponent<TextMesh>().text + "\"";
        if (g.GetComponent<Renderer>() != null) s += " " + g.GetComponent<Renderer>().material.GetColor("_Color");
        // playing is the clip whose time has not run out and null once it ends, so a finished
        // animation drops from the line.
        if (g.GetComponent<Animation>()?.playing != null) s += " playing " + g.GetComponent<Animation>().playing;
        if (g.GetComponent<AudioSource>()?.isPlaying == true) s += " sounding";
        return s;
    }

    /// <summary>
    /// A snapshot of each object's line, keyed by the object and compared after each command, so
    /// that only what changed is printed.
    /// </summary>
    static Dictionary<GameObject, string> Estados()
    {
        Dictionary<GameObject, string> e = new Dictionary<GameObject, string>();
        foreach (GameObject g in Engine.objects) e[g] = Estado(g);
        return e;
    }

    public static void Main(string[] args)
    {
        string escena = args.Length > 0 ? args[0] : "MenuLevels";
        if (!Escenas.Construir(escena))
        {
            Console.WriteLine("No scene " + escena + ": MenuLevels, prueba, Tutorial, Nivel or Nivel05.");
            return;
        }
        Console.WriteLine("== " + escena);
        // The scene's starting lines are not printed; only changes after the first command are.
        Dictionary<GameObject, string> antes = Estados();
        // pendientes[0] holds the input for the next frame and [1] the input for the one after. En
        // pads the list with nulls up to the frame and combines delegates, so every input typed
        // for the same frame applies.
        List<Action> pendientes = new List<Action>();
        void En(int frame, Action a)
        {
            while (pendientes.Count <= frame) pendientes.Add(null);
            pendientes[frame] += a;
        }
        string linea;
        while (!Application.quitRequested && (linea = Console.ReadLine()) != null)
        {
            string[] p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) continue;
            // A key is queued for the next frame only, and Input.Clear at the end of Engine.Frame
            // releases it. Typing w twice before a frame count still gives one press, since the
            // keys are a set.
            if (p[0] == "a" || p[0] == "d" || p[0] == "w" || p[0] == "s") En(0, () => Input.PressKey(p[0]));
            else if (p[0] == "swipe" && p.Length == 3)
            {
                float dx = float.Parse(p[1], CultureInfo.InvariantCulture), dy = float.Parse(p[2], CultureInfo.InvariantCulture);
                // A swipe starts at 400, 240, the middle of the default 800 by 480 screen, and
                // moves by DX, DY in the following frame. For example, swipe 0 -100 gives Began at
                // (400, 240), then Moved at (400, 140).
                En(0, () => Input.AddTouch(TouchPhase.Began, 400, 240));
                En(1, () => Input.AddTouch(TouchPhase.Moved, 400 + dx, 240 + dy));
            }
            else if (p[0] == "click" && p.Length == 2)
            {
                // Finds the first object with that name whose own flag is active, and acts at
                // once, between frames, not through the queue.
                GameObject g = Engine.objects.Find(o => o.name == p[1] && o.activeSelf);
                // Any Collider answers, so either a box or the runner's controller; with no
                // collider, or a disabled one, nothing is sent.
                if (g?.GetComponent<Collider>()?.enabled == true) g.SendMessage("OnMouseUp");
            }
            else if (p[0] == "tilt" && p.Length == 2) Input.acceleration = new Vector3(0, float.Parse(p[1], CultureInfo.InvariantCulture), 0);
            else if (int.TryParse(p[0], out int n))
            {
                // A number runs that many frames, stopping early if a script calls
                // Application.Quit.
                for (int i = 0; i < n && !Application.quitRequested; i++)
                {
                    if (pendientes.Count > 0)
                    {
                        // A slot is null when input was queued only for a later frame.
                        pendientes[0]?.Invoke();
                        pendientes.RemoveAt(0);
                    }
                    Engine.Frame();
                    // LoadLevel sets loadedLevelName, and Engine.Frame empties the scene at the
                    // end of that frame. A changed name is caught here and the scene is rebuilt
                    // before the next frame runs.
                    if (Application.loadedLevelName == escena) continue;
                    escena = Application.loadedLevelName;
                    if (!Escenas.Construir(escena))
                    {
                        Console.WriteLine("The game loads " + escena + ", a scene that its scripts here don't hold; the example ends.");
                        return;
                    }
                    Console.WriteLine("== " + escena);
                    // The new scene's snapshot replaces the old one, so the old objects are not
                    // reported as gone and the new ones print only when they change.
                    antes = Estados();
                }
            }
            else Console.WriteLine("Commands: a, d, w, s, swipe DX DY, click NAME, tilt Y, or a number of frames.");
            Dictionary<GameObject, string> ahora = Estados();
            foreach (KeyValuePair<GameObject, string> e in ahora)
                if (!antes.TryGetValue(e.Key, out string s) || s != e.Value) Console.WriteLine(e.Value);
            foreach (GameObject g in antes.Keys)
                if (!ahora.ContainsKey(g)) Console.WriteLine(g.name + " gone");
            antes = ahora;
        }
        if (Application.quitRequested) Console.WriteLine("Application.Quit: the example ends.");
    }
}
