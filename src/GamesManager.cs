using UnityEngine;
using JalreTo;

public class GamesManager : TorroDorArcadeGame
{

    // If you need a singleton: minimize use of this!
    public static GamesManager instance;

    public TweenAlpha background;
    public GameMode[] gameModes;
    int currentGameIndex = 0;

    public GamesManager()
    {
        
    }

    public override void Awake()
    {

        // Set before base.Awake so the instance already exists when other objects' Start runs;
        // ModesChanger.Start reads it to wire the switch button.
        instance = this;

        base.Awake();
        background.PlayReverse();
    }

    /// <summary>
    /// Invoked when the game may start playing. 
    /// </summary>
    public override void play()
    {
        // This is for the demo.
        gameModes[currentGameIndex].play();
    }

    /// <summary>
    /// Resets the game using the specified character.
    /// </summary>
    /// <param name="character">Character.</param>
    public override void reset(Character character)
    {
        // This is for the demo.
        gameModes[currentGameIndex].reset( character);        
    }

    /// <summary>
    /// Revives the player in the current game mode.
    /// </summary>
    public override void revive()
    {

        // This is for the demo.
        gameModes[currentGameIndex].revive() ;
    }


    public override void switchSound(bool state)
    {

        // This is for the demo.
        gameModes[currentGameIndex].switchSound(state);
    }

    /// <summary>
    /// You can use this to switch from one game mode to another (or anything else).
    /// </summary>
    public void switchGameMode()
    {
        // Fades the background out first. The active mode is swapped half a second later, behind
        // the faded background.
        background.PlayForward();
        // Called by name, so renaming toggleGameObjects silently stops the switch.
        Invoke("toggleGameObjects",0.5f);
    }

    public int getCurrentGameModeID()
    {
        return currentGameIndex;
    }

    public string getCurrentGameModeClass()
    {
        return gameModes[currentGameIndex].GetType().Name;
    }
    /// <summary>
    /// This is only for the demo.
    /// </summary>
    void toggleGameObjects()
    {
        // Hides the mode's parent object, so every mode must sit under a parent.
        gameModes[currentGameIndex].gameObject.transform.parent.gameObject.SetActive(false);
        // Wraps to the first mode after the last. Needs at least one mode.
        currentGameIndex = (currentGameIndex + 1) % gameModes.Length;
        eventSetCurrentGamemode.Invoke(currentGameIndex);
        gameModes[currentGameIndex].gameObject.transform.parent.gameObject.SetActive(true);
        setInstances();
        Invoke("show", 0.5f);
    }

    /// <summary>
    /// Awake sets the mode's and its player's instances only once, so they are set again each time
    /// a mode is shown.
    /// </summary>
    void setInstances()
    {
        GameMode.instance = gameModes[currentGameIndex];
        Player.instance = gameModes[currentGameIndex].transform.parent.GetComponentInChildren<Player>();
    }

    /// <summary>
    /// Goes to the arcade's current mode: the mode left clears itself, and the new one is shown.
    /// </summary>
    public override void OnChanged()
    {
        gameModes[currentGameIndex].OnChanged();
        gameModes[currentGameIndex].gameObject.transform.parent.gameObject.SetActive(false);
        currentGameIndex = TorroDorArcade.instance.getCurrentGameMode();
        gameModes[currentGameIndex].gameObject.transform.parent.gameObject.SetActive(true);
        setInstances();
    }
    void show()
    {
        // Reset waits until the new mode's parent has been active for half a second.
        gameModes[currentGameIndex].reset(TorroDorArcade.instance.getCurrentCharacter());
        background.PlayReverse();
    }


}
