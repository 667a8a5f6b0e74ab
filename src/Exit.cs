/*
 * Quits the application when this object is clicked or tapped, unless the touch moved more than 30
 * pixels horizontally, so swipes do not quit.
 */
using UnityEngine;

public class Exit : MonoBehaviour
{
    public string Level;
    private float Inicio;
    private float desplazamiento;
    private bool cargar = true;



    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < Input.touchCount; ++i)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {

                cargar = true;
                Inicio = Input.GetTouch(i).position.x;
            }
            if (Input.GetTouch(i).phase == TouchPhase.Moved)
            {

                desplazamiento = Input.GetTouch(i).position.x - Inicio;
                // Only horizontal travel counts; e.g. starting at x 100 and moving to 135 gives
                // 35, marking the touch as a swipe.
                if ((desplazamiento < -30) || (desplazamiento > 30))
                {
                    cargar = false;
                }


            }


        }


    }

    void OnMouseUp()
    {
        if (cargar)
        {
            Application.Quit();
        }
    }
}
