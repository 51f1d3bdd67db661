using UnityEngine;

public class Bound : MonoBehaviour
{
    public bool isBounded;
    private int nbBounds;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals("Ground") || col.tag.Equals("Player"))
        {
            nbBounds++;
            isBounded = true;
        }
    }

    /// <summary>
    /// The flag clears when the last overlapping Ground or Player collider leaves.
    /// </summary>
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag.Equals("Ground") || col.tag.Equals("Player"))
        {
            nbBounds--;
            isBounded = nbBounds > 0;
        }
    }
}
