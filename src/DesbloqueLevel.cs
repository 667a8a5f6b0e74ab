/*
 * Locks a level button, greyed with its collider off, until the saved Fin progress reaches
 * nivelanterior; otherwise tints it white.
 */
using UnityEngine;

public class DesbloqueLevel : MonoBehaviour
{
    public int nivelanterior;
    public BoxCollider Colicionador;

    // Use this for initialization
    void Start()
    {

        print("Niveles desbloqueados " + (PlayerPrefs.GetInt("Fin") + 1));

        // E.g. Fin 2 with nivelanterior 3 locks the button; Fin 3 unlocks it.
        if (PlayerPrefs.GetInt("Fin") < nivelanterior)
        {
            gameObject.GetComponent<Renderer>().material.SetColor("_Color", Color.gray);
            Colicionador.enabled = false;
        }
        else
        {
            gameObject.GetComponent<Renderer>().material.SetColor("_Color", Color.white);

        }
    }
}
