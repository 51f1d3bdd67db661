using UnityEngine;

public class Bound : MonoBehaviour
{
    public bool isBounded;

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
            isBounded = true;
        }
    }

    /// <summary>
    /// Any exit from a Ground or Player collider clears the flag, even while another one still
    /// overlaps.
    /// </summary>
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag.Equals("Ground") || col.tag.Equals("Player"))
        {
            isBounded = false;
        }
    }
}
