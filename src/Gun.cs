using UnityEngine;

/// <summary>
/// Empty behaviour; it only marks or holds a gun object.
/// </summary>
public class Gun : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
