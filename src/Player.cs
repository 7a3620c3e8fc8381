/*
 * Drives both the live player and the replaying dummy, chosen by isDummy. Each physics tick raises
 * timer. The live player reads keys, moves, and records one action for that tick through
 * GameManager.SetAction, while the dummy fetches the action for the same tick from
 * GameManager.GetAction and performs it. Pressing R resets each body's timer and velocity; on the
 * live player it also moves both bodies to the start point and begins the next round, so both
 * timers count together from zero.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public Transform mainCamera;
    Vector3 startPosi;
    GameManager gameManager;
    Rigidbody2D rigi;


    public bool isDummy;
    public bool isReplaying;
    [SerializeField]
    int timer;
    /// <summary>
    /// Frame of the last respawn. -1 matches no frame, so the first R press is not blocked.
    /// </summary>
    int respawnFrame = -1;


    public KeyCode jumpKey;
    public KeyCode runLeftKey;
    public KeyCode runRightKey;


    public float maxRunSpeed;
    public float runAccel;
    public float jumpForce;
    public bool canJump;

    public Canvas canvas;

    /// <summary>
    /// One value per tick of recorded input. None is the default for slots never written.
    /// </summary>
    public enum Actions
    {
        None,
        Jump,
        Left,
        Right,
        LeftJump,
        RightJump,
    }

    private void Awake()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        mainCamera = GameObject.Find("Main Camera").transform;
        rigi = GetComponent<Rigidbody2D>();

        startPosi = transform.position;

        // Stays hidden until the player touches an object tagged Goal.
        canvas.enabled = false;
    }

    private void Start()
    {
        timer = 0;



    }

    private void FixedUpdate()
    {
        // Counts ticks from 0 after each respawn and serves as the index for both recording and
        // replay. The first recorded slot is 1, so slot 0 stays None.
        timer += 1;

        // Key-down checks in FixedUpdate can be missed when a frame runs no physics tick, and hold
        // in every tick of a frame that runs several, so R respawns once a frame.
        if (Input.GetKeyDown(KeyCode.R) && respawnFrame != Time.frameCount)
        {
            respawnFrame = Time.frameCount;
            Respawn();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (isDummy)
        {
            if (isReplaying)
            {
                
                // Replay reproduces inputs, not positions: each recorded action reruns the same
                // movement methods, and Jump still depends on the dummy's own canJump.
                switch (gameManager.GetAction(timer))
                {
                    case Actions.Jump:
                        Jump();
                        StopFromRun();
                        break;
                    case Actions.Left:
                        Run(true);
                        break;
                    case Actions.Right:
                        Run(false);
                        break;
                    case Actions.LeftJump:
                        Run(true);
                        Jump();
                        break;
                    case Actions.RightJump:
                        Run(false);
                        Jump();
                        break;
                    case Actions.None:
                        StopFromRun();
                        break;

                }
            }
            





        } else {


            // Holding an arrow key places the camera 7 units left or right of the player;
            // otherwise the camera follows the player's x. Only x changes.
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                mainCamera.transform.position = new Vector3(transform.position.x - 7, mainCamera.transform.position.y, mainCamera.transform.position.z);
            } else if (Input.GetKey(KeyCode.RightArrow))
            {
                mainCamera.transform.position = new Vector3(transform.position.x + 7, mainCamera.transform.position.y, mainCamera.transform.position.z);
            }
            else
            {
                mainCamera.transform.position = new Vector3(transform.position.x, mainCamera.transform.position.y, mainCamera.transform.position.z);
            
            }
            
            
            bool jumped = false;
            // Both branches jump, so holding the key jumps again on every tick where canJump is
            // true. jumped records only jumps that succeeded.
            if (Input.GetKeyDown(jumpKey))
            {
                jumped = Jump();
                
                
            }
            else if (Input.GetKey(jumpKey))
            {
                jumped = Jump();
            }



            // Left wins when both directions are held. Each branch records exactly one action for
            // this tick, combining the direction with whether a jump happened.
            if (Input.GetKey(runLeftKey) || Input.GetKeyDown(runLeftKey))
            {
                
                Run(true);

                

                if (jumped)
                {
                    gameManager.SetAction(timer, Actions.LeftJump);
                }
                else
                {
                    gameManager.SetAction(timer, Actions.Left);
                }
            }
            else if (Input.GetKey(runRightKey) || Input.GetKeyDown(runRightKey))
            {
                Run(false);
                
                if (jumped)
                {
                    gameManager.SetAction(timer, Actions.RightJump);
                }
                else
                {
                    gameManager.SetAction(timer, Actions.Right);
                }
            }
            else
            {
                StopFromRun();

                
                if (jumped)
                {
                    gameManager.SetAction(timer, Actions.Jump);
                }
                else
                {
                    gameManager.SetAction(timer, Actions.None);
                }
            }
            



        }

    }

    public void Respawn()
    {
        rigi.velocity = Vector2.zero;
        // Every body with this script handles R on its own, so the dummy also zeroes its timer
        // here and restarts replay from tick 0.
        timer = 0;

        if (!isDummy) {
            gameManager.ReplacePlayerAndDummy(startPosi);
            gameManager.StartNextRound();
        }
    }

    private bool Jump()
    {
        
        if (canJump)
        {
            
            // Vertical speed is cleared first so every jump starts at jumpForce, whether the body
            // was falling or rising.
            rigi.velocity = new Vector2(rigi.velocity.x, 0f);
            rigi.velocity += new Vector2(0f, jumpForce);
            return true;
        } else return false;
    }

    private void Run(bool left)
    {
        if (left)
        {
            // Speed is added only while below the limit, so it can pass the limit by less than
            // runAccel. With max 5 and accel 2, speed 4 becomes 6 and then stops growing.
            if (rigi.velocity.x > -maxRunSpeed)
            {
                rigi.velocity += new Vector2(-runAccel, 0f);
            }
        }
        else
        {
            if (rigi.velocity.x < maxRunSpeed)
            {
                rigi.velocity += new Vector2(runAccel, 0f);
            }
        }





    }

    private void StopFromRun()
    {
        // Slows by runAccel each tick and snaps to zero once within runAccel, so the speed never
        // changes sign. With accel 2, a speed of 3 goes to 1, then 0.
        if (rigi.velocity.x > runAccel)
        {
            rigi.velocity -= new Vector2(runAccel, 0f);
        } else if (rigi.velocity.x < -runAccel)
        {
            rigi.velocity += new Vector2(runAccel, 0f);
        } else
        {
            rigi.velocity = new Vector2(0f, rigi.velocity.y);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        Debug.Log(collision.gameObject.tag); 
        if (collision.gameObject.tag == "SavePoint" && !isDummy)
        {
            // Later respawns use this save point's position as the start; only the live player's
            // start is used, so the dummy takes no save point.
            startPosi = collision.transform.position;
            gameManager.ChangeSavePoint(collision.gameObject);
        } else if (collision.gameObject.tag == "Goal")
        {
            canvas.enabled = true;
        }
    }


}
