// One test a job of the game, on the example's scenes, driven only as the engine and the player would.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the scenes built by Escenas.Construir through Engine.Frame calls, simulated keys, touches
/// and OnMouseUp messages, then checks objects found by name, PlayerPrefs values and Application
/// state. The constructor resets the shared statics before each test, and the assembly attribute
/// turns off parallel runs because every test shares those statics and Engine.objects. The helpers
/// build on each other: Tecla and Deslizar queue input and then step frames, Hasta steps until the
/// Capsule passes a z or is gone, and HastaEsquina chains them. Each test builds a scene, either
/// directly or through HastaEsquina.
/// </summary>
public class Trabajos
{
    /// <summary>
    /// xUnit creates a new instance for every test, so this constructor runs before each one.
    /// </summary>
    public Trabajos()
    {
        // Clears keys such as Graficos, Sonido, Fin and Estrellas04 so values written by one test
        // do not carry into the next.
        PlayerPrefs.DeleteAll();
        // The Sonido test sets timeScale to 0, so it is restored here.
        Time.timeScale = 1;
        Input.Clear();
        Input.acceleration = Vector3.zero;
        Application.quitRequested = false;
    }

    /// <summary>
    /// Returns null when no object has this name, and tests read that null as the object having
    /// been destroyed.
    /// </summary>
    static GameObject Obj(string nombre) => Engine.objects.Find(g => g.name == nombre);
    /// <summary>
    /// Throws once the Capsule is gone, so loops check Obj("Capsule") before reading it, as Hasta
    /// does.
    /// </summary>
    static Transform Corredor => Obj("Capsule").transform;
    static string Texto(string nombre) => Obj(nombre).GetComponent<TextMesh>().text;
    static bool Suena(string nombre) => Obj(nombre).GetComponent<AudioSource>().isPlaying;
    /// <summary>
    /// Sends the click handler by message with no frame passing, so any effect it has is checked on
    /// the very next line.
    /// </summary>
    static void Clic(string nombre) => Obj(nombre).SendMessage("OnMouseUp");

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    /// <summary>
    /// Steps one frame straight after the press so the key is delivered; callers that want movement
    /// follow it with Frames.
    /// </summary>
    static void Tecla(string tecla)
    {
        Input.PressKey(tecla);
        Engine.Frame();
    }

    /// <summary>
    /// A touch begins at (400, 240) and moves dx pixels right on the next frame; the tests use 40
    /// as a drag or swipe and 10 as a tap.
    /// </summary>
    static void Deslizar(float dx)
    {
        Input.AddTouch(TouchPhase.Began, 400, 240);
        Engine.Frame();
        Input.AddTouch(TouchPhase.Moved, 400 + dx, 240);
        Engine.Frame();
    }

    static void Hasta(float z)
    {
        // Ends after 2000 frames, when the Capsule is destroyed, or when z is reached; the null
        // check comes first, so a death ends the loop instead of throwing.
        for (int i = 0; i < 2000 && Obj("Capsule") != null && Corredor.position.z < z; i++) Engine.Frame();
    }

    // Jumps the gap of the Personaje level and stops before its corner.
    static void HastaEsquina()
    {
        Escenas.Construir("Nivel");
        Hasta(47);
        Tecla("w");
        Hasta(68);
    }

    [Fact]
    public void Graficos_AplicaElNivelGuardadoYCadaClicLoAvanzaHastaVolverAVeryLow()
    {
        PlayerPrefs.SetInt("Graficos", 4);
        Escenas.Construir("MenuLevels");
        Engine.Frame();
        Assert.Equal("Very High", Texto("TextoGraficos"));
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        // With saved level 4 the label reads Very High; one click gives Ultra, and the second
        // wraps to Very Low at level 0, which is also saved.
        Clic("Graficos");
        Assert.Equal("Ultra", Texto("TextoGraficos"));
        Clic("Graficos");
        Assert.Equal("Very Low", Texto("TextoGraficos"));
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal(0, PlayerPrefs.GetInt("Graficos", -1));
    }

    [Fact]
    public void Sonido0_MuestraElAjusteGuardadoYUnClicLoCambia()
    {
        PlayerPrefs.SetInt("Sonido", 1);
        Escenas.Construir("MenuLevels");
        Engine.Frame();
        Assert.Equal("Off", Texto("TextoSonido"));
        Clic("Sonido");
        Assert.Equal("On", Texto("TextoSonido"));
        Assert.Equal(0, PlayerPrefs.GetInt("Sonido", -1));
        // Config's y follows the saved Sonido value: 0 after the first click, 1 after the second.
        Assert.Equal(0, Obj("Config").transform.position.y);
        Clic("Sonido");
        Assert.Equal("Off", Texto("TextoSonido"));
        Assert.Equal(1, Obj("Config").transform.position.y);
    }

    [Fact]
    public void DesbloqueLevel_BloqueaLosNivelesPorEncimaDeFin()
    {
        // With Fin 2, Nivel3 stays white and clickable while Nivel4 turns gray and loses its
        // collider, so levels above Fin + 1 are locked.
        PlayerPrefs.SetInt("Fin", 2);
        Escenas.Construir("MenuLevels");
        Engine.Frame();
        Assert.Equal(Color.white, Obj("Nivel3").GetComponent<Renderer>().material.GetColor("_Color"));
        Assert.True(Obj("Nivel3").GetComponent<BoxCollider>().enabled);
        Assert.Equal(Color.gray, Obj("Nivel4").GetComponent<Renderer>().material.GetColor("_Color"));
        Assert.False(Obj("Nivel4").GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void Exit_SaleConUnToqueYNoTrasDeslizar()
    {
        Escenas.Construir("MenuLevels");
        // A 40 pixel drag before the click stops the quit, but a 10 pixel move still lets the next
        // click quit.
        Deslizar(40);
        Clic("Exit");
        Assert.False(Application.quitRequested);
        Deslizar(10);
        Clic("Exit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Estrella_MuestraLasEstrellasGuardadasQueGiran()
    {
        // Two saved stars show Estrella2 but not Estrella3, and loading prueba also stores Fin as
        // 4.
        PlayerPrefs.SetInt("Estrellas04", 2);
        Escenas.Construir("prueba");
        Frames(10);
        Assert.True(Obj("Estrella2").activeSelf);
        Assert.False(Obj("Estrella3").activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("Fin"));
        Assert.InRange(Obj("Estrella1").transform.eulerAngles.y, 25, 35);
    }

    [Fact]
    public void Camara_SigueAlCorredorGiraConElYSuInclinacionQuedaEntre0Y60()
    {
        // An acceleration y of 2 gives a pitch near 30 degrees, 3 gives at most 60 after the turn,
        // and -3 brings it down to 0, never below.
        Input.acceleration = new Vector3(0, 2, 0);
        HastaEsquina();
        Transform camara = Obj("CamaraPrincipal").transform;
        Assert.InRange(camara.position.z, Corredor.position.z - 1, Corredor.position.z);
        Assert.InRange(camara.eulerAngles.x, 25, 35);
        Input.acceleration = new Vector3(0, 3, 0);
        Tecla("d");
        Frames(30);
        Assert.InRange(camara.eulerAngles.x, 55, 60.01f);
        Assert.InRange(camara.eulerAngles.y, 89, 91);
        Input.acceleration = new Vector3(0, -3, 0);
        Frames(45);
        // Euler angles wrap, so a pitch at 0 may read just under 360; the bound allows only 0.01
        // below zero.
        Assert.True(camara.eulerAngles.x < 5 || camara.eulerAngles.x > 359.99f);
    }

    [Fact]
    public void Personaje_CambiaDeCarrilSaltaYSeAgacha()
    {
        Escenas.Construir("Nivel");
        Tecla("a");
        Frames(10);
        // Precision 1 compares after rounding to one decimal, so x must settle at 0 after a, then
        // at 5 after d.
        Assert.Equal(0, Corredor.position.x, 1);
        Tecla("d");
        Frames(10);
        Assert.Equal(5, Corredor.position.x, 1);
        Tecla("w");
        Frames(6);
        Assert.True(Corredor.position.y > 1.5f);
        Frames(15);
        // Tecla steps one frame, so the crouch height of 1 and the Agacharse clip are already in
        // place right after the press.
        Tecla("s");
        Assert.Equal(1, Obj("Capsule").GetComponent<CharacterController>().height);
        Assert.True(Obj("Capsule").GetComponent<Animation>().IsPlaying("Agacharse"));
    }

    [Fact]
    public void Personaje_RecogeMonedas()
    {
        // 3 saved coins plus the 2 picked up before z 13 give 5, while CanecasRun counts only this
        // run's 2.
        PlayerPrefs.SetInt("Canecas", 3);
        Escenas.Construir("Nivel");
        Hasta(13);
        Assert.Null(Obj("moneda"));
        Assert.Equal(5, PlayerPrefs.GetInt("Canecas"));
        Assert.Equal(2, PlayerPrefs.GetInt("CanecasRun"));
        Assert.True(Suena("AudioMoneda"));
    }

    [Fact]
    public void Personaje_CorrePorLaPared()
    {
        Escenas.Construir("Nivel");
        Hasta(22);
        // Jumping at z 22 and then pressing d puts the runner on the wall, held at x 7.5 and y
        // between 2 and 2.5.
        Tecla("w");
        Tecla("d");
        Frames(30);
        Assert.InRange(Corredor.position.y, 2, 2.5f);
        Assert.Equal(7.5f, Corredor.position.x, 2);
    }

    [Theory]
    [InlineData("a")]
    [InlineData("dd")]
    public void Personaje_MuereAlChocarOAlCaer(string teclas)
    {
        Escenas.Construir("Nivel");
        foreach (char tecla in teclas)
        {
            Tecla(tecla.ToString());
            Frames(15);
        }
        Frames(60);
        Assert.Null(Obj("Capsule"));
        Assert.Null(Obj("CamaraPrincipal"));
        Assert.True(Obj("CamaraMuerte").activeSelf);
        Assert.True(Obj("Ragdoll").activeSelf);
        Assert.InRange(Obj("Ragdoll").transform.position.z, 10, 25);
    }

    [Fact]
    public void PersoRot02_GiraYSigueAdelanteHastaDevolverElControl()
    {
        HastaEsquina();
        // At the corner Personaje is disabled and PersoRot02 takes over movement.
        Assert.False(Obj("Capsule").GetComponent<Personaje>().enabled);
        Assert.True(Obj("Capsule").GetComponent<PersoRot02>().enabled);
        Deslizar(40);
        Frames(20);
        Assert.InRange(Corredor.eulerAngles.y, 89, 91);
        float z = Corredor.position.z, x = Corredor.position.x;
        Frames(10);
        Assert.Equal(z, Corredor.position.z, 1);
        // Over 10 frames x grows by 10/3 while z stays put, so after the 90 degree turn the runner
        // moves along x only.
        Assert.Equal(x + 10f / 3, Corredor.position.x, 1);
        Frames(60);
        Assert.True(Obj("Capsule").GetComponent<Personaje>().enabled);
        // Control comes back by removing PersoRot02 and enabling Personaje again, with the yaw
        // reset to 0.
        Assert.Null(Obj("Capsule").GetComponent<PersoRot02>());
        Assert.Equal(0, Corredor.eulerAngles.y);
    }

    [Fact]
    public void PersoRot02_CasEMataAlMomento()
    {
        HastaEsquina();
        // Running on past the corner to z 79 without swiping kills within 2 frames.
        Hasta(79);
        Frames(2);
        Assert.Null(Obj("Capsule"));
        Assert.True(Obj("Ragdoll").activeSelf);
    }

    [Fact]
    public void PersoRot02_CondEMataSoloAlTocarlaOtraVezPasados02Segundos()
    {
        HastaEsquina();
        Tecla("d");
        // Capped at 100 frames and stops at x 28, where the Capsule must still be alive.
        for (int i = 0; i < 100 && Corredor.position.x < 28; i++) Engine.Frame();
        Assert.NotNull(Obj("Capsule"));
        Tecla("a");
        // Two a presses in a row; the death is expected only after the 40 frames that follow.
        Tecla("a");
        Frames(40);
        Assert.Null(Obj("Capsule"));
    }

    [Theory]
    [InlineData(1, 2)]
    [InlineData(3, 3)]
    public void Personaje05_GuardaLaMejorCuentaDeEstrellasYCargaPrueba(int antes, int despues)
    {
        PlayerPrefs.SetInt("Estrellas04", antes);
        PlayerPrefs.SetInt("Canecas", 3);
        Escenas.Construir("Nivel05");
        Hasta(9);
        Assert.True(Suena("Moneda"));
        Assert.Equal(4, PlayerPrefs.GetInt("Canecas"));
        Hasta(39);
        Frames(3);
        Assert.Equal(despues, PlayerPrefs.GetInt("Estrellas04"));
        Assert.Equal(4, PlayerPrefs.GetInt("Fin"));
        Assert.Equal("prueba", Application.loadedLevelName);
        // The load leaves Engine.objects empty.
        Assert.Empty(Engine.objects);
    }

    [Fact]
    public void Tutorial_DevuelveAlInicioDeLaLeccionFalladaYFinCargaElMenu()
    {
        Escenas.Construir("Tutorial");
        Hasta(29);
        Frames(5);
        // Passing z 29 with no input sends the runner back near the start of the lesson, to z
        // under 2.
        Assert.True(Corredor.position.z < 2);
        Hasta(87);
        Tecla("s");
        Hasta(125);
        Tecla("a");
        Hasta(192.5f);
        Tecla("w");
        Hasta(235);
        Tecla("d");
        Hasta(299);
        Tecla("w");
        Tecla("d");
        // Capped at 300 frames; it stops as soon as the level name changes.
        for (int i = 0; i < 300 && Application.loadedLevelName == "Tutorial"; i++) Engine.Frame();
        Assert.Equal("MenuLevels", Application.loadedLevelName);
    }

    [Fact]
    public void Bien_CargaHabilidades04SegundosDespuesDeQueLlegueCapsule()
    {
        HastaEsquina();
        Tecla("d");
        Frames(60);
        Hasta(119.1f);
        Frames(10);
        // Nivel is still loaded 10 frames after reaching z 119.1, and Habilidades is loaded 3
        // frames later, so the load falls between them.
        Assert.Equal("Nivel", Application.loadedLevelName);
        Frames(3);
        Assert.Equal("Habilidades", Application.loadedLevelName);
    }

    [Fact]
    public void Sonido_SuenaElSaltoYNadaEnPausaNiConElSonidoApagado()
    {
        PlayerPrefs.SetInt("Sonido", 1);
        Escenas.Construir("Nivel05");
        Frames(5);
        Tecla("w");
        Frames(2);
        Assert.False(Suena("AudioCorrer") || Suena("AudioSaltar"));
        // Changing the saved value mid-run lets the running sound start, so the setting is read
        // again during play.
        PlayerPrefs.SetInt("Sonido", 0);
        Frames(20);
        Assert.True(Suena("AudioCorrer"));
        Tecla("w");
        Engine.Frame();
        Assert.True(Suena("AudioSaltar"));
        // Jumping plays AudioSaltar and stops the running loop.
        Assert.False(Suena("AudioCorrer"));
        Frames(20);
        // With timeScale 0 the running sound must stop within 2 frames.
        Time.timeScale = 0;
        Frames(2);
        Assert.False(Suena("AudioCorrer"));
    }
}
