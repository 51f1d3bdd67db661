/*
 * Scrolls the view by moving this object, measuring both players against Camera.main's viewport,
 * where every limit is a fraction from 0 to 1. Horizontally it follows whichever player has passed
 * limitScreenMove. Vertically it shifts when a player who is not respawning goes above
 * limitScreenMoveYMax or below limitScreenMoveYMin.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    public Transform player1; /* this will be the Player 1 object  */
    public Transform player2;/* this will be the Player 2 GameObject */
    private float oneQuartInWorldPosX;
    private float oneQuartInWorldPosYMax;
    private float oneQuartInWorldPosYMin;

    public float limitScreenMove;
    public float limitScreenMoveYMax;
    public float limitScreenMoveYMin;

    // Start is called before the first frame update
    void Start()
    {
        // Offset added to a player's world x, relative to the camera, so that the player stays on
        // limitScreenMove wherever the camera starts.
        oneQuartInWorldPosX = Camera.main.ViewportToWorldPoint(new Vector3(1 - limitScreenMove, 0, 0)).x - transform.position.x;
        oneQuartInWorldPosYMax = Camera.main.ViewportToWorldPoint(new Vector3(0, 1 - limitScreenMoveYMax, 0)).y;
        oneQuartInWorldPosYMin = Camera.main.ViewportToWorldPoint(new Vector3(0, 1 - limitScreenMoveYMin, 0)).y;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 oldTransform = transform.position;

        float onePlayerPosScreen = Camera.main.WorldToViewportPoint(player1.position).x;
        float twoPlayerPosScreen = Camera.main.WorldToViewportPoint(player2.position).x;
        float onePlayerYPosScreen = Camera.main.WorldToViewportPoint(player1.position).y;
        float twoPlayerYPosScreen = Camera.main.WorldToViewportPoint(player2.position).y;

        // Putting a player who has passed the limit back onto it can only move the view right, so
        // a player behind the limit never pulls it left. For example, with limit 0.25 the offset
        // reaches to viewport 0.75, which leaves the followed player at viewport 0.25.
        bool onePlayerBool = onePlayerPosScreen >= limitScreenMove;
        bool twoPlayerBool = twoPlayerPosScreen >= limitScreenMove;

        // Player 1 has priority; player 2 is followed only when player 1 is behind the limit.
        if (onePlayerBool)
        {
            transform.position = new Vector3(player1.position.x + oneQuartInWorldPosX, oldTransform.y, oldTransform.z);
            oldTransform = transform.position;
        }
        else if (twoPlayerBool)
        {
            transform.position = new Vector3(player2.position.x + oneQuartInWorldPosX, oldTransform.y, oldTransform.z);
            oldTransform = transform.position;
        }

        // At most one vertical case applies per frame, checked in order. A player above YMax
        // raises the view by how far they are past it, with player 2 checked first. Only when
        // neither is above does a player below YMin lower it, and only if the other player is at
        // least 0.1 below YMax, so the view isn't pulled down away from a player near the top.
        if (twoPlayerYPosScreen >= limitScreenMoveYMax && !player2.GetComponent<Player>().isRespawning)
        {
            transform.position = new Vector3(oldTransform.x, transform.position.y + player2.position.y - Camera.main.ViewportToWorldPoint(new Vector3(0,limitScreenMoveYMax,0)).y, oldTransform.z);
        }
        else if (onePlayerYPosScreen >= limitScreenMoveYMax && !player1.GetComponent<Player>().isRespawning)
        {
            transform.position = new Vector3(oldTransform.x, transform.position.y + player1.position.y - Camera.main.ViewportToWorldPoint(new Vector3(0, limitScreenMoveYMax, 0)).y, oldTransform.z);
        }else if (twoPlayerYPosScreen <= limitScreenMoveYMin && onePlayerYPosScreen <= limitScreenMoveYMax - 0.1f && !player2.GetComponent<Player>().isRespawning)
        {
            transform.position = new Vector3(oldTransform.x, transform.position.y - (Camera.main.ViewportToWorldPoint(new Vector3(0, limitScreenMoveYMin, 0)).y - player2.position.y), oldTransform.z);
        } else if (onePlayerYPosScreen <= limitScreenMoveYMin && twoPlayerYPosScreen <= limitScreenMoveYMax - 0.1f && !player1.GetComponent<Player>().isRespawning)
        {
            transform.position = new Vector3(oldTransform.x, transform.position.y - (Camera.main.ViewportToWorldPoint(new Vector3(0, limitScreenMoveYMin, 0)).y - player1.position.y), oldTransform.z);
        }

    }

}
