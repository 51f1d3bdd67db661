using System.Collections;
using UnityEngine;

public class Wintrigger : MonoBehaviour
{
    private bool isExploding;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator Final()
    {
        isExploding = true;
        int i = 0;
        while (i < 10)
        {
            // Each explosion object must be named "explosion_0 (0)" through "explosion_0 (9)", or
            // Find returns null here.
            GameObject.Find("explosion_0 (" + i + ")").GetComponent<Animator>().SetTrigger("Boum");
            yield return new WaitForSeconds(.2f);
            i += 1;
        }
        isExploding = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Any collider whose name begins with "Player" starts the chain, unless it is already
        // running.
        if (collision.name.StartsWith("Player") && !isExploding)
        {
            StartCoroutine("Final");
        }
    }
}
