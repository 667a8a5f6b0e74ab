/*
 * Toggles a saved sound setting under the Sonido key, where 0 shows On and 1 shows Off, and
 * mirrors the value into the Y position of the Config object.
 */
using UnityEngine;

public class Sonido0 : MonoBehaviour
{

    public GameObject Config, Texto;
    int Sonido;
    
    // Use this for initialization
    void Start()
    {
        Sonido = PlayerPrefs.GetInt("Sonido", Sonido);

        if (Sonido == 0)
        {
            Texto.GetComponent<TextMesh>().text = "On";
        }
        else
        {
            Texto.GetComponent<TextMesh>().text = "Off";
        }

    }

    void OnMouseDrag()
    {

    }

    void OnMouseExit()
    {

    }

    void OnMouseUp()
    {
        if (Sonido == 0)
        {
            Sonido = 1;
        }
        else
        {
            Sonido = 0;
        }

        PlayerPrefs.SetInt("Sonido", Sonido);

        if (Sonido == 0)
        {
            Texto.GetComponent<TextMesh>().text = "On";
        }
        else
        {
            Texto.GetComponent<TextMesh>().text = "Off";
        }

        // Config's Y is set to the new value, 0 or 1, and its Z is forced to 0 while X is kept.
        Config.transform.position = new Vector3(Config.transform.position.x,Sonido,0);

    }

}
