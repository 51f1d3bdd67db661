/*
 * Turns one player's input into movement; axis and button names with playerNumber appended select
 * that player's controls. Update only latches a throw press into isThrowing, which Player reads
 * and clears through ResolveThrow. ResolveMovement, called by Player each frame, handles walking,
 * rolling and jumping.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private Rigidbody2D rBody;
    public float translationSpeed, translationSpeedRolling, jumpForce;
    private Animator myAnimator;
    public bool isThrowing;

    private SpriteRenderer mySprite;
    private string playerNumber;
    public bool lookAtRight;

    private Bottom bottom;
    public Bound rightBound, leftBound;
    public bool isRolling;
    public float cooldownRolling;
    private float tempCooldownRolling;

    public Player player;
    // Start is called before the first frame update
    void Start()
    {
        tempCooldownRolling = cooldownRolling;
        rBody = GetComponent<Rigidbody2D>();
        bottom = GetComponentInChildren<Bottom>();
        myAnimator = GetComponent<Animator>();
        mySprite = GetComponent<SpriteRenderer>();
        lookAtRight = true;
        player = GetComponent<Player>();
    }
    /// <summary>
    /// This must run before ResolveMovement, or the input names get no player suffix.
    /// </summary>
    public void SetPlayerNumber(string playerNumber)
    {
        this.playerNumber = playerNumber;
    }

    public void EndRolling()
    {
        isRolling = false;
    }

    public void ResolveMovement()
    {
        if (isRolling)
        {
            // During a roll the player keeps moving the way it faced, blocked only by the bound on
            // that side, until cooldownRolling seconds pass or EndRolling is called.
            if (lookAtRight && !rightBound.isBounded || (!lookAtRight && !leftBound.isBounded))
            {
                transform.Translate((lookAtRight ? 1 : -1) * translationSpeedRolling, 0, 0);
            }

            tempCooldownRolling -= Time.deltaTime;
            if (tempCooldownRolling <= 0)
            {
                tempCooldownRolling = cooldownRolling;
                isRolling = false;
            }
        } else
        {
            float translationX = Input.GetAxis("Horizontal" + playerNumber) * translationSpeed;
            bool roll = Input.GetButtonDown("Roll" + playerNumber);
            myAnimator.SetBool("isRunning", translationX == 0 ? false : true);
            if (translationX != 0)
            {
                lookAtRight = translationX > 0;
            }
            mySprite.flipX = !lookAtRight;
            // Each Bound blocks movement only toward its own side, so a blocked player can still
            // walk away from it.
            if ((translationX < 0 && !leftBound.isBounded) || (translationX > 0 && !rightBound.isBounded))
            {
                transform.Translate(translationX, 0, 0);
                
            }
            if (roll)
            {
                myAnimator.SetTrigger("Roll");
                isRolling = true;
            }
            
        }

        bool jump = Input.GetButtonDown("Jump" + playerNumber);
        // A jump press always plays the jump sound, but the force is zero unless Bottom reports
        // ground or another player underfoot.
        if (jump) { rBody.AddForce(new Vector2(0f, jump && bottom.isGrounded ? jumpForce : 0)); player.PlayJump(); }
        
    }

    internal void ResolveThrow()
    {
        isThrowing = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Throw" + playerNumber))
        {
            isThrowing = true;
        }

    }

    public void Flash()
    {
        myAnimator.SetTrigger("Flash");
    }

    public void Roll()
    {
    }
}
