/*
 * Plays the runner's sounds. The runner sets s to the sound it wants (1 running, 2 jump, 3 crouch,
 * 4 stopping a fall by crouching in the air, 5 coin) and p to 1 while the game is paused. Each
 * frame the sound that s names is played and s is cleared; nothing plays while paused or while
 * the saved Sonido setting that Sonido0 toggles is Off (1).
 */
using UnityEngine;

public class Sonido : MonoBehaviour
{
    public int s, p;
    public AudioSource Correr, Saltar, Agacharse, PararCaida, Moneda;

    // Update is called once per frame
    void Update()
    {
        if (p == 1 || PlayerPrefs.GetInt("Sonido") == 1)
        {
            Correr.Stop();
            s = 0;
        }
        if (s == 1 && !Correr.isPlaying)
        {
            Correr.Play();
        }
        if (s == 2 || s == 3 || s == 4)
        {
            Correr.Stop();
        }
        if (s == 2)
        {
            Saltar.Play();
        }
        if (s == 3)
        {
            Agacharse.Play();
        }
        if (s == 4)
        {
            PararCaida.Play();
        }
        if (s == 5)
        {
            Moneda.Play();
        }
        s = 0;
    }
}
