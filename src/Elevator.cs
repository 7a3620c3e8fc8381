/*
 * Moves this object straight between downPosi and upPosi by speed units each physics step: toward
 * upPosi while switched on, toward downPosi otherwise.
 */
using UnityEngine;

public class Elevator : MonoBehaviour
{
    [SerializeField]
    bool buttonOn;

    public Vector3 upPosi;
    public Vector3 downPosi;
    
    public float speed;
    
    private void FixedUpdate()
    {
        if (buttonOn)
        {
            // Only y is compared. Within one step of the target it snaps to the whole target
            // vector: at y 9.5, with target 10 and speed 1, it snaps instead of reaching 10.5.
            if (transform.position.y < upPosi.y - speed)
            {
                transform.position += new Vector3(0f, speed, 0f);
            }
            else
            {
                transform.position = upPosi;
            }

        } else {
            if (transform.position.y > downPosi.y + speed)
            {
                transform.position -= new Vector3(0f, speed, 0f);
            }
            else
            {
                transform.position = downPosi;
            }


        }
        
    }

    public void ButtonOn(int buttonNum)
    {
        buttonOn = true;
    }

    public void ButtonOff(int buttonNum)
    {
        buttonOn = false;
    }

}
