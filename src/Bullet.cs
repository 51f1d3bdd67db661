using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speed;
    public Vector3 target;
    public float cooldownDeath;
    public int direction;
    public GameObject prefabGun;

    private int angle;
    private GameLogic gl;
    private float tempCoolDown;

    /// <summary>
    /// The gun's angle is an int passed straight to Mathf.Cos and Mathf.Sin, which take radians.
    /// </summary>
    void Start()
    {
        tempCoolDown = cooldownDeath;
        angle = prefabGun.GetComponent<SoldierGun>().angle;
        // The target's y is built from transform.position.x, not y.
        target = new Vector3(transform.position.x + Mathf.Cos(angle), transform.position.x + Mathf.Sin(angle), 0);

    }

    // Update is called once per frame
    void Update()
    {
        float step = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, target, step);
        // Moves a further direction * speed every frame with no deltaTime scaling, on top of
        // MoveTowards.
        transform.Translate(new Vector3(direction * speed, 0, 0));

        tempCoolDown-= Time.deltaTime;
        if (tempCoolDown <= 0)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Hitting a player always destroys the bullet; it kills only if the player is not
        // respawning.
        if (col.gameObject.tag.StartsWith("Player"))
        {
            Player player = col.gameObject.GetComponent<Player>();
            if (!player.isRespawning)
            {
                col.gameObject.GetComponent<Player>().Dead();
            }
            Destroy(gameObject);
        }

        if (col.gameObject.tag.StartsWith("Ground"))
        {
            Destroy(gameObject);
        }
    }
}
