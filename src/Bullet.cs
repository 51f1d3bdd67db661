/*
 * Moves a fired bullet each frame and removes it when its lifetime runs out or when it hits a
 * player or the ground. A player it hits is killed first, unless that player is respawning.
 */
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
    /// The target lies one unit from the start along the gun's angle, in degrees.
    /// </summary>
    void Start()
    {
        tempCoolDown = cooldownDeath;
        angle = prefabGun.GetComponent<SoldierGun>().angle;
        target = new Vector3(transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad), transform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad), 0);

    }

    // Update is called once per frame
    void Update()
    {
        float step = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, target, step);
        // Besides the move toward the target, this shifts the bullet along its local x by
        // direction times speed every frame, with no deltaTime scaling.
        transform.Translate(new Vector3(direction * speed, 0, 0));

        // tempCoolDown starts at cooldownDeath, so the bullet lives about that many seconds.
        tempCoolDown-= Time.deltaTime;
        if (tempCoolDown <= 0)
        {
            Destroy(gameObject);
        }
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
            // The bullet is destroyed on any player hit, even when the player is respawning and so
            // is not killed.
            Destroy(gameObject);
        }

        if (col.gameObject.tag.StartsWith("Ground"))
        {
            Destroy(gameObject);
        }
    }
}
