/*
 * Holds the input record behind the replay. The live player writes one action per physics tick
 * into currentActions, StartNextRound freezes that as previousActions for the dummy to read back
 * by tick, and a new empty record begins. It also moves both bodies to the spawn point and swaps
 * which save point is highlighted.
 */
using UnityEngine; 
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public Player player;
    public Player dummy;
    public Player.Actions[] currentActions;
    public Player.Actions[] previousActions;
    public GameObject currentSavePoint;

    public bool justChangeSP;

    
    public Sprite savePointS;
    public Sprite savePointSHighlight;
    private void Awake()
    {
        currentActions = new Player.Actions[5000];
        dummy = GameObject.Find("Dummy").GetComponent<Player>();
        player = GameObject.Find("Player").GetComponent<Player>();
        currentSavePoint = GameObject.Find("SavePoint0");
        savePointS = Resources.Load<Sprite>("SavePoint");
        savePointSHighlight = Resources.Load<Sprite>("SavePointHighlighted");

        justChangeSP = false;

    }

    /// <summary>
    /// Throws if called before the first StartNextRound, since previousActions is unset until then.
    /// Past the copied length nothing was recorded, so it gives None.
    /// </summary>
    public Player.Actions GetAction(int time)
    {
        return time < previousActions.Length ? previousActions[time] : Player.Actions.None;
    }
    public void SetAction(int time, Player.Actions action)
    {
        if (time < currentActions.Length) {
            
            currentActions[time] = action;

        } else {
            // Grows by one block of 5000. The player records once per tick with time rising by
            // one, so time is at most the old length: for example, time 5000 lands in the new
            // 10000-slot array.
            Player.Actions[] grown = new Player.Actions[currentActions.Length + 5000];
            for (int i = 0; i < currentActions.Length; i++) {
                grown[i] = currentActions[i];
            }
            currentActions = grown;
            currentActions[time] = action;
        }

    }

    public void StartNextRound()
    {
        previousActions = new Player.Actions[currentActions.Length];
        // After a save point change the old recording is dropped. previousActions then stays all
        // None, the default first enum value, so any replay reads only None.
        if (!justChangeSP)
        {
            for (int i = 0; i < currentActions.Length; i++)
            {
                previousActions[i] = currentActions[i];
            }

            dummy.isReplaying = true;
        }

        

        currentActions = new Player.Actions[5000];
        justChangeSP = false;

        
    }

    public void ReplacePlayerAndDummy(Vector3 savePointPosi)
    {
        dummy.transform.position = savePointPosi;
        player.transform.position = savePointPosi + new Vector3(0, 1.05f, 0);
        
    }

    public void ChangeSavePoint(GameObject newSavePoint)
    {
        newSavePoint.GetComponent<SpriteRenderer>().sprite = savePointSHighlight;
        // Disabling the new point's collider stops it from triggering again while it is current.
        // Re-enabling the old point's collider lets it be taken again.
        newSavePoint.GetComponent<BoxCollider2D>().enabled = false;
        

        currentSavePoint.GetComponent<SpriteRenderer>().sprite = savePointS;
        currentSavePoint.GetComponent<BoxCollider2D>().enabled = true;
        currentSavePoint = newSavePoint;
        Debug.Log("current save point: " + currentSavePoint.gameObject.name);

        justChangeSP = true;
        Debug.Log("CSP");

    }
}
