/*
 * Kills any player whose tag starts with Player on touching this trigger, unless that player is
 * respawning; the drill itself stays.
 */
using UnityEngine;

public class Drill : MonoBehaviour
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
        if (col.gameObject.tag.StartsWith("Player"))
        {
            Player player = col.gameObject.GetComponent<Player>();
            if (!player.isRespawning)
            {
                col.gameObject.GetComponent<Player>().Dead();
            }
        }
    }

    void OnBecameVisible()
    {
    }
}
