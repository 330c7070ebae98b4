/*
 * Runs a roulette-then-shop tutorial as a state machine. SetState stores the step, moves the hand
 * marker and raises eventOnTutorialStateChange. OnTutorialStep, registered in Start, answers each
 * step by setting panel and background depths, toggling visibility and writing one saved int: 0
 * after the roulette claim, 1 once the tutorial is done. CheckForTutorial reads that value to pick
 * the starting step, and NextStep advances through the enum in order.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;


public class Tutorial_Manager_Crystal: MonoBehaviour{
	
	private UIPanel panel;

    public class TutorialEvent : UnityEvent<TutorialState> { }
    public TutorialEvent eventOnTutorialStateChange = new TutorialEvent();

    /// <summary>
    /// NextStep adds 1 to a step's integer value and SetHandPosition indexes handPositions by it,
    /// so the declaration order is the step order.
    /// </summary>
    public enum TutorialState { NONE, RICON, RSPIN, RCLAIM, RCLOSE, SICON, SSHOP, SCLAIM, FINISH} 


    public static Tutorial_Manager_Crystal instance;
    public Vector3[] handPositions;
    public TutorialState tutoState;
    public UITexture background;
    public GameObject handPos;


    void Awake()
    {
		panel = GetComponent<UIPanel> ();
        instance = this;
    }

    // Use this for initialization
    void Start () {
        eventOnTutorialStateChange.AddListener(OnTutorialStep);
        SetState(TutorialState.NONE);
    }

    public void CheckForTutorial()
    {
        // A missing saved value starts the roulette part at RICON. A value of 0 (roulette done)
        // resumes at SICON. A value of 1 counts as finished. Any other value does nothing.
        if (tutoState == TutorialState.NONE && !IsTutorialFinished())
        {
            // ignore invalid load if savefile not available.
            if (!ES2.Exists("save.veltenix?tag=rouletteTutorial"))
                SetState(TutorialState.RICON);
            else{
                if (ES2.Load<int>("save.veltenix?tag=rouletteTutorial") == 0)
                {
                    SetState(TutorialState.SICON);
                }
            }
        }
    }

    public void NextStep()
    {
        int newState = (int)tutoState;
        ++newState;

        // check if we have bomb powerup, so we can skip shop tutorial
        if(newState == (int)TutorialState.SICON && JalreTo.SaveGameSystem.instance.getPowerupCount("bomb") > 0)
        {
            newState = (int)TutorialState.FINISH;
        }

        // The clamp keeps FINISH as the last step, so calling NextStep at FINISH leaves the state
        // unchanged.
        if (newState >= (int)TutorialState.FINISH)
            newState = (int)TutorialState.FINISH;

        SetState((TutorialState)newState);
    }
    

    void SetHandPosition()
    {
        // handPositions needs an entry for each state value from 0 to 8, since even NONE and
        // FINISH index into it.
        handPos.transform.localPosition = handPositions[(int)tutoState];
    }

    void SetState(TutorialState state)
    {
        tutoState = state;

        SetHandPosition();

        Debug.Log("SetState");

        //throw update
        eventOnTutorialStateChange.Invoke(tutoState);
    }

    void OnTutorialStep(TutorialState newState)
    {
        //set depth and texture layering
        if(newState == TutorialState.RCLOSE)
        {
            panel.depth = -1;
            background.depth = 11;
            HandSpriteState(true);
        }
        else if (newState == TutorialState.RCLAIM)
        {
            panel.depth = -1;
            background.depth = -2;
            HandSpriteState(false);
            SaveRouletteTutorial();
        }
        else if (newState == TutorialState.SCLAIM)
        {
            HandSpriteState(false);
            ES2.Save(1, "save.veltenix?tag=rouletteTutorial");
        }
        else if (newState == TutorialState.FINISH)
        {
            // Once the listeners are removed, later SetState calls still move the hand but no
            // longer change depths, visibility or the saved value.
            eventOnTutorialStateChange.RemoveAllListeners();
            // Saved here too: a player with a bomb reaches FINISH without passing SCLAIM.
            ES2.Save(1, "save.veltenix?tag=rouletteTutorial");
        }
        else
        {
            panel.depth = -1;
            background.depth = 11;
        }


        //reset
        if (newState == TutorialState.NONE || newState == TutorialState.FINISH)
        {
            background.gameObject.SetActive(false);
            panel.depth = 15;
            handPos.gameObject.SetActive(false);
        }
        else 
        {
            if (newState != TutorialState.SSHOP && newState != TutorialState.SCLAIM)
                background.gameObject.SetActive(true);
        }

    }

    public void HandSpriteState(bool isActive)
    {
        handPos.transform.GetChild(0).gameObject.SetActive(isActive);
    }

    public void SaveRouletteTutorial()
    {
        ES2.Save(0, "save.veltenix?tag=rouletteTutorial");
    }

    public void WaitAndActiveHand(float spawnTime)
    {
        StartCoroutine(ActiveHand(spawnTime));
    }

    /// <summary>
    /// Hides the hand at once and shows it again after the given seconds of scaled time.
    /// </summary>
    IEnumerator ActiveHand(float time)
    {
        handPos.gameObject.SetActive(false);
        yield return new WaitForSeconds(time);
        handPos.gameObject.SetActive(true);

    }


    /// <summary>
    /// Returns true only when the saved value exists and equals 1.
    /// </summary>
    public bool IsTutorialFinished()
    {
        // other tutorial are obsolete, so only need 1 doe the job.
        if(ES2.Exists("save.veltenix?tag=rouletteTutorial"))
            return (ES2.Load<int>("save.veltenix?tag=rouletteTutorial") == 1);
        
        return false;
    }

    void Update()
    {
        // These keys set the panel depth directly or restart at RICON without the saved-value
        // check.
        if (Input.GetKeyDown(KeyCode.A))
        {
            panel.depth = 0;
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            panel.depth = 6;
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
            SetState(TutorialState.RICON);
        }
    }

}
