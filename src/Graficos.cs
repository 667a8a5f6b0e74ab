/*
 * Shows and cycles the graphics quality level stored under the Graficos key: Start applies the
 * saved level, and each click advances it through 0 to 5, wrapping back to 0, applies it, saves it
 * and updates the label on Texto.
 */
using UnityEngine;

public class Graficos : MonoBehaviour
{

    public GameObject Texto;
    int i =0;
    
    // Use this for initialization
    void Start()
    {

        // The current i, 0, is the default when nothing has been saved yet.
        i = PlayerPrefs.GetInt("Graficos", i);
        // The second argument also applies costly changes such as anti-aliasing immediately.
        QualitySettings.SetQualityLevel(i, true);

        if (i == 0)
        {
            Texto.GetComponent<TextMesh>().text = "Very Low";
        }
        if (i == 1)
        {
            Texto.GetComponent<TextMesh>().text = "Low";
        }
        if (i == 2)
        {
            Texto.GetComponent<TextMesh>().text = "Medium";
        }
        if (i == 3)
        {
            Texto.GetComponent<TextMesh>().text = "High";
        }
        if (i == 4)
        {
            Texto.GetComponent<TextMesh>().text = "Very High";
        }
        if (i == 5)
        {
            Texto.GetComponent<TextMesh>().text = "Ultra";
        }

    }

    void OnMouseUp()
    {


        i++;

        // E.g. from Ultra at 5, the increment gives 6, which wraps to Very Low at 0.
        if(i > 5)
        {
            i = 0;
        }
        
        QualitySettings.SetQualityLevel(i,true);
        PlayerPrefs.SetInt("Graficos", i);

        if (i == 0)
        {
            Texto.GetComponent<TextMesh>().text = "Very Low";
        }
        if (i == 1)
        {
            Texto.GetComponent<TextMesh>().text = "Low";
        }
        if (i == 2)
        {
            Texto.GetComponent<TextMesh>().text = "Medium";
        }
        if (i == 3)
        {
            Texto.GetComponent<TextMesh>().text = "High";
        }
        if (i == 4)
        {
            Texto.GetComponent<TextMesh>().text = "Very High";
        }
        if (i == 5)
        {
            Texto.GetComponent<TextMesh>().text = "Ultra";
        }

        print(i);

    }

}
