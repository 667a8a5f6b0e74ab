/*
 * Loads the Habilidades scene 0.4 seconds after an object named Capsule enters this object's
 * trigger collider.
 */
using UnityEngine;

public class Bien : MonoBehaviour
{
    private float tiebien;

    // Use this for initialization
    void Start()
    {
        // A deadline 1000 seconds ahead keeps Update from loading before any trigger.
        tiebien = Time.time + 1000.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (tiebien < Time.time)
        {
            Application.LoadLevel("Habilidades");
        }

    }

    void OnTriggerEnter(Collider vColisionando)
    {
        if (vColisionando.gameObject.name == "Capsule")
        {
            tiebien = Time.time + 0.4f;
        }

    }
}
