/*
 * Tracks whether any player is inside this trigger and drives the parent animator's playerInRadius
 * flag, switching it only when the first player enters or the last one leaves.
 */
using UnityEngine;

public class Drill_detector : MonoBehaviour
{
    public bool playerDetected;
    /// <summary>
    /// Counts the players inside, so with both players in, one leaving keeps playerDetected true
    /// and the animation unchanged.
    /// </summary>
    private int nbPlayerDetected;
    private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponentInParent<Animator>();
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals("Player"))
        {
            if (nbPlayerDetected == 0)
            {
                anim.SetBool("playerInRadius", true);
            }
            playerDetected = true;
            nbPlayerDetected++;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag.Equals("Player"))
        {
            nbPlayerDetected--;
            playerDetected = nbPlayerDetected > 0;
            if (nbPlayerDetected == 0)
            {
                anim.SetBool("playerInRadius", false);
            }
        }
    }
}
