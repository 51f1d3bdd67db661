/*
 * Flies an enemy drone once it first becomes visible, switching between a sweep between two
 * viewport bounds and a circular swing around a viewport centre. Each mode counts its passes in
 * timesHorizontal and hands over to the other after four. Touching a player kills that player
 * unless they are respawning. Touching a player or the ground plays the death animation and
 * destroys the drone half a second later.
 */
using UnityEngine;

public class Drone : MonoBehaviour
{
    public float range;
    private float tempRange;
    /// <summary>
    /// The swing turns by direction times this per second, so this sign together with direction
    /// sets which way it turns.
    /// </summary>
    public float degreesPerSecond = -65.0f;
    public Vector2 centerViewPort;
    public Vector2 leftBoundViewPort;
    public Vector2 rightBoundViewPort;


    public Animator myAnimator;
    private Vector3 center;
    private Vector3 leftBound;
    private Vector3 rightBound;
    private Vector3 v;
    private bool modeHorizontal;
    public int timesHorizontal;

    public float speedHorizontal;
    private int direction;
    private bool isActive;
    // Start is called before the first frame update
    void Start()
    {
        myAnimator = GetComponent<Animator>();
        isActive = false;
        modeHorizontal = true;
        v = Vector3.zero;
        tempRange = range;
        direction = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive)
        {
            if (!modeHorizontal)
            {
                // tempRange counts down by the size of the angle turned, whatever its sign.
                tempRange -= Mathf.Abs(degreesPerSecond * Time.deltaTime);
                // After turning range degrees the swing reverses; for example, range 90 at 65
                // degrees per second reverses about every 1.4 s.
                if (tempRange <= 0)
                {
                    tempRange = range;
                    timesHorizontal++;
                    direction *= -1;
                }
                Vector3 centerWorld = Camera.main.ViewportToWorldPoint(new Vector3(centerViewPort.x, centerViewPort.y, 0));
                center = new Vector3(centerWorld.x, centerWorld.y, transform.position.z);

                // v is zeroed on each switch into swing mode, so the first swing frame takes the
                // drone's current offset from the centre as its radius and turns from where the
                // drone already is.
                if (v == Vector3.zero)
                {
                    v = transform.position - center;
                }
                else
                {
                    v = Quaternion.AngleAxis(direction * degreesPerSecond * Time.deltaTime, Vector3.forward) * v;
                }

                transform.position = new Vector3((center + v).x, (center + v).y, transform.position.z);
            }
            else
            {
                Vector3 boundRight = Camera.main.ViewportToWorldPoint(new Vector3(rightBoundViewPort.x,rightBoundViewPort.y, 0));
                Vector3 boundLeft = Camera.main.ViewportToWorldPoint(new Vector3(leftBoundViewPort.x,leftBoundViewPort.y, 0));

                rightBound = new Vector3(boundRight.x,boundRight.y, transform.position.z);
                leftBound = new Vector3(boundLeft.x,boundLeft.y, transform.position.z);

                // speedHorizontal is a distance per second.
                transform.position = Vector3.MoveTowards(transform.position, direction == 1 ? rightBound : leftBound, speedHorizontal * Time.deltaTime);
                // Coming within 0.3 units of the current bound counts as arriving: one pass is
                // counted and the sweep reverses.
                if ((transform.position - (direction == 1 ? rightBound : leftBound)).magnitude < 0.3f)
                {
                    timesHorizontal++;
                    direction *= -1;
                }
            }

            // Four passes in either mode swap the modes; direction is kept, so the new mode starts
            // the way the last pass left it.
            if (timesHorizontal == 4)
            {
                modeHorizontal = !modeHorizontal;
                timesHorizontal = 0;
                v = Vector3.zero;
            }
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
            Dead();
        }
        else if (col.gameObject.tag.StartsWith("Ground"))
        {
            Dead();
        }

    }

    private void Dead()
    {
        myAnimator.SetTrigger("Dead");
        isActive = false;
        // Disabling the collider stops further trigger hits during the half second before
        // destruction.
        GetComponent<Collider2D>().enabled = false;
        Destroy(gameObject, 0.5f);
    }
    void OnBecameVisible()
    {
        isActive = true;
    }
}
