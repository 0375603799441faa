using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays one Tutorial's states in order on an overlay. Each state may first wait for a player
/// action, then shows its text until GoAhead.
/// </summary>
public class TutorialController : MonoBehaviour
{
    private Tutorial tutorial;                  //the object of info on tutorial
    [SerializeField]
    private GameObject[] smoki_mos;             //visual images
    private bool meReady;                       //conditions action for WaitFor----- will be filled by coroutines
    private bool nextStep;                      //click
    public TutorialController nextTutorial;     //in case one tutorial is at the next scene
    public bool justWait;                       //also for tutorials at the next scene

    /// <summary>
    /// Fill up your fields (tutorial data and previous tutoruial if exests) and start
    /// </summary>
    /// <param name="_tutorial">Main data to store here</param>
    /// <param name="prev">In case there is a tutorial we must wait</param>
    public void Init(Tutorial _tutorial, TutorialController prev = null)
    {
        tutorial = _tutorial;
        if (prev != null)
        {
            prev.nextTutorial = this;
            // A tutorial chained after another stays hidden until the earlier one finishes and
            // clears justWait.
            justWait = true;
        }
        meReady = true;
        nextStep = false;
        StartCoroutine(Talk());
    }

    //main coroutine for everything
    public IEnumerator Talk()
    {
        Canvas canvas = transform.root.GetComponent<Canvas>();                       //it must appear on top of everything
        for (int i = 0; i < tutorial.states.Length; ++i)                            //some tutorials can be long
        {
            TutorialState state = tutorial.states[i];
            // justWait makes even a Nothing state wait. The loop keeps waiting while justWait is
            // set.
            if (state.shouldWait != WaitFor.Nothing || justWait)                    //lets wait the action being performed
            {
                // Scale 0 hides the overlay without deactivating it. Deactivating would stop the
                // coroutines.
                transform.localScale = new Vector3(0, 0, 0);
                meReady = false;
                switch (state.shouldWait)
                {
                    case WaitFor.GoWindow:
                        StartCoroutine(WaitForWindowChange(state.TargetID));
                        break;
                    case WaitFor.TurretUp:
                        StartCoroutine(WaitForUp());
                        break;
                    case WaitFor.TurretPlace:
                        StartCoroutine(WaitForPlace(state.TargetID));
                        break;
                    // Nothing and TurretRow have no wait of their own.
                    default:
                        meReady = true;
                        break;
                }
                while (!meReady || justWait)
                    yield return null;
                transform.localScale = new Vector3(1, 1, 1);
            }
            canvas.sortingOrder = 1000;                                             //now it will appear on top
            foreach (GameObject smokiPlane in smoki_mos)
                smokiPlane.SetActive(false);                                        //we must clean up the area
            // The enum value indexes smoki_mos, so the array order must match SmokiPosition.
            GameObject smoki = smoki_mos[(int)state.position];
            smoki.SetActive(true);                                                  //show the needed smokiPlane
            Text text = smoki.transform.GetComponentInChildren<Text>();
            // For example, tutorial "welcome" step 2 uses the key "tutor_welcome_2".
            text.text = LocalizationManager.instance.GetLocalizedValue("tutor_" + tutorial.name + "_" + i);    //force it to talk in different languages
            while (!nextStep)
                yield return null;
            nextStep = false;
            canvas.sortingOrder = 0;
        }
        // Releases the tutorial chained after this one.
        if (nextTutorial != null)
            nextTutorial.justWait = false;                      //hurray, at next scene we can play this time
        Destroy(gameObject);                                    //no more actions
    }

    //simple click to go further
    public void GoAhead()
    {
        nextStep = true;
    }

    /// <summary>
    /// Wait for player to come at windows to buy anything
    /// </summary>
    /// <param name="ID">window ID transfered via MenuState</param>
    /// <returns></returns>
    private IEnumerator WaitForWindowChange(int ID)
    {
        // Polls every 0.2 s. Outside the "Bridge" scene the check pauses and rechecks the scene
        // every 3 s.
        MainMenuController mmc = PlayerController.Instance.MainMenuControllerScript;
        while ((int)mmc.Window != ID)
        {
            yield return new WaitForSeconds(0.2f);
            while (SceneManager.GetActiveScene().name!="Bridge")                //not in the bridge anymore
                yield return new WaitForSeconds(3f);
        }
        meReady = true;
    }

    //wait for buying the upgrade
    private IEnumerator WaitForUp()
    {
        bool[] ups = PlayerController.Instance.turretIsResearched;              //checking each time if there is an open turret
        // The copy is the baseline. Any flag that differs from it, in either direction, ends the
        // wait.
        bool[] upsClone = new bool[ups.Length];
        for (int j=0;j<ups.Length;++j)
            upsClone[j] = ups[j];
        bool enough = true;
        while(enough)
        {
            for (int j = 0; j < ups.Length; ++j)
                if (upsClone[j] != ups[j])
                    enough = false;
            yield return new WaitForSeconds(0.1f);
        }
        meReady = true;
    }

    //wait for at least one more turret to appear on the map
    private IEnumerator WaitForPlace(int ID)
    {
        // Any change in the count, up or down, ends the wait. An ID outside 1-7 always yields 0,
        // so that wait never ends.
        int turretCount = GetTurret(ID);                           //we must know the current value
        int prevCount = turretCount;
        while (prevCount==turretCount)                             //and wait the change
        {
            turretCount = GetTurret(ID);
            yield return new WaitForSeconds(0.1f);
        }
        meReady = true;
    }

    //we need to know after PlayerController to return turret count
    private int GetTurret(int id)
    {
        // Kinds 1-7 follow the same order as the -1 to -7 polygon levels in TutorialsHandler.
        switch (id)
        {
            case 1: return PlayerController.Instance.localPlayer.machineguns;
            case 2: return PlayerController.Instance.localPlayer.generator;
            case 3: return PlayerController.Instance.localPlayer.rockets;
            case 4: return PlayerController.Instance.localPlayer.AA;
            case 5: return PlayerController.Instance.localPlayer.slowers;
            case 6: return PlayerController.Instance.localPlayer.electro;
            case 7: return PlayerController.Instance.localPlayer.psycho;
            default: return 0;
        }
    }
}
