/*
 * Each frame asks GameLogic for the TNT carrier's position, or a random player's, and sets
 * animator values so the soldier's gun points at it. isHigher is set when the target is above the
 * gun, and the angle is snapped to -45, 0, 45 or 90.
 */
using UnityEngine;

public class Soldier : MonoBehaviour
{
    public GameObject gun;
    public float angle;
    public int gunAngle;
    public bool isHigher;
    private bool facingRight;
    public float distToTarget;
    private Vector3 target;

    private Animator anim;
    private GameLogic gl;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        gl = GameObject.Find("GameLogic").GetComponent<GameLogic>();
        target = gl.TheOneWithTnt();
        angleHandler(target);
        aimAt(target);
    }

    private void aimAt(Vector3 myTarget)
    {
        if (gun.transform.position.y - myTarget.y < 0)
        {
            isHigher = true;
        }
        else
        {
            isHigher = false;
        }
        anim.SetBool("isHigher", isHigher);
        anim.SetInteger("angle", gunAngle);
        
    }

    private void angleHandler(Vector3 myTarget)
    {
        distToTarget = new Vector3(gun.transform.position.x - myTarget.x, gun.transform.position.y - myTarget.y) .sqrMagnitude;
        // This is an angle from 0 to 180 degrees between the gun-minus-target vector and the
        // soldier's right axis.
        angle = Vector3.Angle(new Vector3(gun.transform.position.x - myTarget.x, gun.transform.position.y - myTarget.y), transform.right);
        // isHigher here is still last frame's value, because aimAt updates it after this runs.
        // With the target below, any angle from 22 up gives -45. With it above, 23 or less gives
        // 0, up to 68 gives 45, and beyond gives 90; for example, 40 with the target above yields
        // 45.
        if (angle >= 22 && !isHigher)
        {
            gunAngle = -45;
        }
        else if (angle <= 23)
        {
            gunAngle = 0;
        }
        else if (angle <= 68 && isHigher)
        {
            gunAngle = 45;
        }
        
        else
        {
            gunAngle = 90;
        }
    }

    private void Flip()
    {
        facingRight = !facingRight;

        Vector3 scaler = transform.localScale;
        scaler.x *= -1;
        transform.localScale = scaler;
        GetComponentInChildren<SoldierGun>().direction *= -1;
    }

    private void FaceTarget()
    {
        if (target.x < transform.position.x - 1 && facingRight)
        {
            Flip();
        }
        if (target.x > transform.position.x + 1 && !facingRight)
        {
            Flip();
        }
    }
}
