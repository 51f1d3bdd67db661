/*
 * Passes objects entering this trigger to their own off-screen handling: the object named exactly
 * Tnt, or any object whose name starts with Player.
 */
using UnityEngine;

public class BorderScreenDetector : MonoBehaviour
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.name.Equals("Tnt"))
        {
            col.GetComponent<Tnt>().OutOfScreen();
        } else if (col.name.StartsWith("Player"))
        {
            col.GetComponent<Player>().OutOfScreen();

        }
    }
}
