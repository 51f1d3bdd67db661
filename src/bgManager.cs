/*
 * Tiles copies of one background sprite rightward from startPos, each placed next to the last by
 * its width, until reaching endingPosX.
 */
using UnityEngine;

public class bgManager : MonoBehaviour
{
    public Transform bg;
    public Vector2 startPos;
    public float endingPosX;

    private Vector2 newPos;
    // Start is called before the first frame update
    void Start()
    {
        newPos = startPos;
        Transform newBg;
        while (newPos.x < endingPosX)
        {
            newBg = Instantiate(bg);
            newBg.position = newPos;
            newPos.x += newBg.GetComponent<SpriteRenderer>().bounds.size.x;
        }
    }
}
