/*
 * Positions a gun under a Soldier parent and fires bullet bursts at it. Each frame it reads the
 * parent's gun angle to set its local position, then counts down a fire timer; when the timer runs
 * out and the parent's distance to its target is within distMinDetection, it starts a coroutine
 * that spawns three bullets spaced by cooldownBlast. Each bullet is rotated by the angle and faces
 * the way the parent sprite is flipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoldierGun : MonoBehaviour
{
    private bool isHigher;
    public int direction = 1;
    public GameObject prefabBullet;
    public int angle;
    private float tempCooldownFire;
    private float cooldownFire;
    public float cooldownBlast;
    public float distMinDetection;
    

    // Start is called before the first frame update
    void Start()
    {
        // Both timers are set to two seconds here, so the first burst comes no sooner than two
        // seconds after Start.
        cooldownFire = tempCooldownFire = 2f;
    }

    // Update is called once per frame
    void Update()
    {
        angle = GetComponentInParent<Soldier>().gunAngle;
        // Angles other than -45, 0, 45 and 90 leave the local position as it was.
        switch (angle)
        {
            case -45:
                transform.localPosition = new Vector3(-0.15f, 0.17f, 0);
                break;
            case 0:
                transform.localPosition = new Vector3(-0.16f, 0.24f, 0);
                break;
            case 45:
                transform.localPosition = new Vector3(-0.15f, 0.35f, 0);
                break;
            case 90:
                transform.localPosition = new Vector3(-0.045f, 0.46f, 0);
                break;
        }
        tempCooldownFire -= Time.deltaTime;
        if (tempCooldownFire <= 0 && GetComponentInParent<Soldier>().distToTarget <= distMinDetection)
        {
            StartCoroutine("lauchBlast");
            // The timer restarts as the burst begins, so a new burst can start while a slow
            // earlier one is still firing.
            tempCooldownFire = cooldownFire;
        }
    }

    IEnumerator lauchBlast() {
        for (int i = 0; i < 3; i++) {
            launchBullet();
            yield return new WaitForSeconds(cooldownBlast);
        }
    }

    void launchBullet()
    {
        var bullet = Instantiate(prefabBullet, transform.position, new Quaternion());
        // The angle is negated, so a positive angle turns the bullet clockwise; for example, 45
        // turns it 45 degrees clockwise.
        bullet.transform.Rotate(0, 0, -angle);
        bullet.GetComponent<Bullet>().direction = GetComponentInParent<SpriteRenderer>().flipX ? -1 : 1;
    }
}
