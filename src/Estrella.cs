/*
 * Every frame shows one, two or three star objects according to the count saved under the key
 * named by EstrellasLevel; on start it writes 4 to Fin.
 */
using UnityEngine;

public class Estrella : MonoBehaviour
{
    public string EstrellasLevel;
    public GameObject Estrella1, Estrella2, Estrella3;


    // Use this for initialization
    void Start()
    {

        PlayerPrefs.SetInt("Fin", 4);

    }

    // Update is called once per frame
    void Update()
    {
        print("Numero de " + EstrellasLevel + " " + PlayerPrefs.GetInt(EstrellasLevel));
        // Stars are only switched on here, never off, so a count outside 1 to 3 activates none.
        if (PlayerPrefs.GetInt(EstrellasLevel) == 1)
        {
            Estrella1.SetActive(true);
        }
        if (PlayerPrefs.GetInt(EstrellasLevel) == 2)
        {
            Estrella1.SetActive(true);
            Estrella2.SetActive(true);

        }
        if (PlayerPrefs.GetInt(EstrellasLevel) == 3)
        {
            Estrella1.SetActive(true);
            Estrella2.SetActive(true);
            Estrella3.SetActive(true);
        }
    }
}
