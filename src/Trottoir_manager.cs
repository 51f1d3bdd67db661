/*
 * Lays random sidewalk pieces from startPos up to endingPosX, each placed right after the previous
 * one by its sprite width, and makes this object's collider endingPosX times 100 wide.
 */
using UnityEngine;

public class Trottoir_manager : MonoBehaviour
{
    public Transform[] trottoirs;
    public Vector2 startPos;
    public float endingPosX;

    private Vector2 newPos;
    private BoxCollider2D box;
    // Start is called before the first frame update
    void Start()
    {
        box = GetComponent<BoxCollider2D>();
        box.size = new Vector2(endingPosX * 100, 1);
        newPos = startPos;
        Transform newTrottoir;
        while (newPos.x < endingPosX)
        {
            int rdm = Random.Range(0, trottoirs.Length);
            newTrottoir = Instantiate(trottoirs[rdm]);
            newTrottoir.position = newPos;
            newPos.x += newTrottoir.GetComponent<SpriteRenderer>().bounds.size.x;
        }
    }
}
