/*
 * Acts as a pressure switch. While an object tagged Player or Dummy touches it, it shows
 * pressColor and, every frame, switches on the elevator (buttonNum 0) or the platform (1 or 2);
 * otherwise it shows notPressColor and switches that target off. The collision callbacks only set
 * isPressing, and Update turns that flag into the color and the calls.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
    Vector3 upPosition;
    bool isPressing;
    SpriteRenderer sp;

    public Color notPressColor;
    public Color pressColor;
    public Elevator elevator;
    public Plat plat;
    /// <summary>
    /// Picks the target and, for the platform, which axis moves. Any value other than 0, 1 or 2
    /// changes only the color.
    /// </summary>
    public int buttonNum;

    private void Awake()
    {
        sp = GetComponent<SpriteRenderer>();
    }
    private void Update()
    {
        Debug.Log(isPressing);
        if (isPressing)
        {
            sp.color = pressColor;
            switch (buttonNum)
            {
                case 0:
                    elevator.ButtonOn(buttonNum);
                    break;
                case 1:
                    plat.ButtonOn(buttonNum);
                    break;
                case 2:
                    plat.ButtonOn(buttonNum);
                    break;
            }

        }
        else
        {
            sp.color = notPressColor;
            switch (buttonNum)
            {
                case 0:
                    elevator.ButtonOff(buttonNum);
                    break;
                case 1:
                    plat.ButtonOff(buttonNum);
                    break;
                case 2:
                    plat.ButtonOff(buttonNum);
                    break;
            }
        }

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Dummy")
        {
            isPressing = true;
        }
    }

    /// <summary>
    /// Sets the press again on each physics step. If one of two pressers leaves and Exit clears the
    /// flag, the one still touching sets it back.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Dummy")
        {
            isPressing = true;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {


        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Dummy")
        {
            isPressing = false;
        }
    }
}
