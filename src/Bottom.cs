using UnityEngine;

/// <summary>
/// Feet sensor: another player's top counts as ground, so players can jump off each other.
/// </summary>
public class Bottom : MonoBehaviour
{
    public bool isGrounded;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals("Ground") || col.tag.Equals("Player")){
            // A single flag, not a count: leaving one surface clears it even while still touching
            // another.
            isGrounded = true;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag.Equals("Ground") || col.tag.Equals("Player"))
        {
            isGrounded = false;
        }
    }
}
