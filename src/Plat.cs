/*
 * Moves a platform back and forth inside the box from upperLeftConer to lowerRightConer by speed
 * per physics step. It moves vertically while button 1 holds and horizontally while button 2
 * holds, each axis on its own. The reach flags store the current direction and keep it while an
 * axis is off, so movement resumes the way it was going.
 */
using UnityEngine;

public class Plat : MonoBehaviour
{

    [SerializeField]
    bool buttonHoriOn;

    bool buttonVerOn;

    public Vector3 upperLeftConer;
    public Vector3 lowerRightConer;

    public bool reachUp;
    public bool reachLow = true;
    public bool reachRight;
    public bool reachLeft = true;

    public float speed;

    private void FixedUpdate()
    {
        if (buttonVerOn)
        {
            // Reaching a bound flips the direction: at or above the top it heads down, at or below
            // the bottom it heads up. reachLow starts true, so the platform first rises.
            if (transform.position.y >= upperLeftConer.y)
            {
                reachUp = true;
                reachLow = false;
                
            } 
            if (transform.position.y <= lowerRightConer.y)
            {
                reachLow = true;
                reachUp = false;
            }
            if (reachUp)
            {
                transform.position -= new Vector3(0, speed, 0f);
            }
            if (reachLow)
            {
                transform.position += new Vector3(0, speed, 0f);
            }

            
        }
        
        
        if (buttonHoriOn)
        {
            // The same on x: reachLeft starts true, so the platform first moves right.
            if (transform.position.x >= lowerRightConer.x)
            {
                reachRight = true;
                reachLeft = false;

            }
            if (transform.position.x <= upperLeftConer.x)
            {
                reachLeft = true;
                reachRight = false;
            }
            if (reachRight)
            {
                transform.position -= new Vector3(speed, 0f, 0f);
            }
            if (reachLeft)
            {
                transform.position += new Vector3(speed, 0f, 0f);
            }


        }
        
        

    }

    public void ButtonOn(int buttonNum)
    {
        if (buttonNum == 1)
        {
            buttonVerOn = true;
        }
        else if (buttonNum == 2)
        { 
            buttonHoriOn = true;
        }
    }

    public void ButtonOff(int buttonNum)
    {
        if (buttonNum == 1 )
        {
            buttonVerOn = false;
        } else if (buttonNum == 2 )
        {
            buttonHoriOn = false;
        }
    }

}
