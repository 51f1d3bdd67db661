/*
 * Handles the TNT's pick-up, throw and off-screen hand-off. A throw detaches it, gives it a new
 * Rigidbody2D and a solid collider, and blocks catching it again for half a second. A player who
 * collides after that takes it: the body is removed, the player becomes its parent, and
 * Player.IsTakingTnt turns the collider back into a trigger.
 */
using UnityEngine;

public class Tnt : MonoBehaviour
{
    private float cooldownReTake;
    private float tempCoolDown;
    public bool canBeRetake;
    public bool isThrown;
    public float throwForce;
    private GameLogic gl;
    private Animator myAnim;
    // Start is called before the first frame update
    void Start()
    {
        gl = GameObject.Find("GameLogic").GetComponent<GameLogic>();
        cooldownReTake = tempCoolDown = 0.5f;
        canBeRetake = true;
        // It starts as thrown and catchable, so the first player to touch it picks it up.
        isThrown = true;
        myAnim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isThrown && !canBeRetake)
        {
            tempCoolDown -= Time.deltaTime;
            if (tempCoolDown <= 0)
            {
                canBeRetake = true;
                tempCoolDown = cooldownReTake;
            }
        }
    }

    public void ManageThrown(int direction)
    {
        isThrown = true;
        canBeRetake = false;
        transform.parent = null;
        // The body is removed on pick-up and added again on each throw, so while held the TNT
        // follows its carrier's transform.
        transform.gameObject.AddComponent<Rigidbody2D>();
        transform.GetComponent<Rigidbody2D>().AddTorque(30f);
        GetComponent<BoxCollider2D>().isTrigger = false;
        transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(direction * throwForce, throwForce));
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag.StartsWith("Player") && isThrown && canBeRetake)
        {
            isThrown = false;
            Destroy(GetComponent<Rigidbody2D>());
            transform.parent = col.transform;
            transform.localPosition = new Vector3(0.097f, 0.265f, 0);
            transform.rotation = new Quaternion(0, 0, 1, -0.5f);
            col.gameObject.GetComponent<Player>().IsTakingTnt(transform);
        }
    }

    internal void ResolveExplode()
    {
        myAnim.enabled = true;
        myAnim.SetTrigger("BoumTnT");
    }

    internal void ResolveTaken()
    {
        GetComponent<BoxCollider2D>().isTrigger = true;
    }

    public void OutOfScreen()
    {
        gl.TnTOutOfScreen();
    }
}
