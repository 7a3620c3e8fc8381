/*
 * Lets the parent Player jump while this child collider touches anything not tagged CantJump. Stay
 * sets the flag again after leaving one of two surfaces clears it.
 */
using UnityEngine;

public class Foot : MonoBehaviour
{
    Player player;
    private void Awake()
    {
        player = transform.parent.GetComponent<Player>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag != "CantJump")
        {
            player.canJump = true;
        }
        
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag != "CantJump")
        {
            player.canJump = false;
        }
    }
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag != "CantJump")
        {
            player.canJump = true;
        }
    }

}
