/*
 * Spins this object around its Y axis at velocidad degrees per second, independent of frame rate.
 */
using UnityEngine;

public class RotEstrella : MonoBehaviour
{
    public int velocidad;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0, velocidad * Time.deltaTime, 0);
    }

}
