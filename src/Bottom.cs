using UnityEngine;

/// <summary>
/// Feet sensor: another player's top counts as ground, so players can jump off each other.
/// </summary>
public class Bottom : MonoBehaviour
{
    public bool isGrounded;
    private int nbGrounds;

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
            // Surfaces are counted, so leaving one keeps the flag while another is still touched.
            nbGrounds++;
            isGrounded = true;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag.Equals("Ground") || col.tag.Equals("Player"))
        {
            nbGrounds--;
            isGrounded = nbGrounds > 0;
        }
    }
}
