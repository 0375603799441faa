using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// This class will mostly call the tutorial classes and manage them
/// At the end of every battle (every beggining) this class will use PlayerController to store and extract info
/// Some changes are committed to Resources folder in json, it is used only in Unity editor
/// because the documents inside game folders can't be changed even in pc version
/// </summary>
public class TutorialsHandler : MonoBehaviour
{
    [SerializeField]
    private Tutorial[] Tutorials;                                   //list the tutorials
    private GameObject SmokiPlane;                                  //prefab for tutorial information
    private TutorialController prevTC;                              //remember previous tutorial of not completed

    /// <summary>
    /// add a scene event and get the prefab
    /// </summary>
    private void Awake()
    {
        // sceneLoaded is static, so the handler is removed in OnDestroy to stop calls on a
        // destroyed object.
        SceneManager.sceneLoaded += OnSceneLoad;
        // The prefab must carry a TutorialController.
        SmokiPlane = Resources.Load("Smoki") as GameObject;
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoad;
    }

    /// <summary>
    /// Setting tutorial triggers from PlayerController
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="mode"></param>
    private void OnSceneLoad(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("scene changed " + scene.name);
        if (scene.name == "Bridge")
        {
            Check();
            return;
        }
        // Only polygon levels -1 to -7 unlock a tutorial here. Any other level returns without
        // calling Check.
        if (scene.name == "StartGame")                  //conventional way to store the resource id in levelID of PlayerController
        {
            switch (PlayerController.Instance.CurrentLevel)
            {
                case -1: TutorialReady("gun"); break;
                case -2: TutorialReady("generator"); break;
                case -3: TutorialReady("rocket"); break;
                case -4: TutorialReady("PVO"); break;
                case -5: TutorialReady("slow"); break;
                case -6: TutorialReady("electro"); break;
                case -7: TutorialReady("psycho"); break;
                default: return;
            }
            Check();
            return;
        }
    }

    /// <summary>
    /// Initialize visual and data transfer objects
    /// </summary>
    /// <param name="t"></param>
    private void StartTutorial(Tutorial t)
    {
        Debug.Log("starting tutorial " + t.name);
        // The overlay goes under the object named "Canvas" and is appended last, so it draws over
        // its siblings.
        GameObject canvas = GameObject.Find("Canvas");
        GameObject overlayer = Instantiate(SmokiPlane);
        overlayer.transform.SetParent(canvas.transform, false);
        overlayer.transform.SetAsLastSibling();
        overlayer.SetActive(true);
        TutorialController tc = overlayer.GetComponent<TutorialController>();
        // Each tutorial started in the same Check waits for the one before it, so they play one
        // after another.
        tc.Init(t, prevTC);
        prevTC = tc;
        // If "polygon" comes after "welcome" in Tutorials, it starts in the same Check pass.
        // Otherwise it starts on the next Check.
        if (t.name == "welcome")
            TutorialReady("polygon");                   //always switch on the polygon tutorial after welcome 
    }

    public void TutorialReady(string name)
    {
        foreach (Tutorial t in Tutorials)
        {
            if (t.name == name)
            {
                // Every tutorial with this name is marked. An unknown name changes nothing.
                t.availability = TutorialAvailability.available;
            }
        }
    }

    public void Check()
    {
        // The chain restarts for each Check, so tutorials from an earlier scene are not waited on.
        prevTC = null;
        foreach (Tutorial t in Tutorials)
        {
            if (t.availability == TutorialAvailability.available)
            {
                StartTutorial(t);
                // Marked so that a later Check does not start it again.
                t.availability = TutorialAvailability.noMore;
            }
        }
    }

    //these are for developers
    public void SaveTutorials()
    {
        TutorialsArray tutorialsArray = new TutorialsArray();
        tutorialsArray.tutorials = Tutorials;
        string json = JsonUtility.ToJson(tutorialsArray, true);
        // Writes Assets/Resources/Tutorials.json, which LoadTutorials reads back as Resources
        // "Tutorials".
        StreamWriter writer = new StreamWriter(Application.dataPath + "/Resources/Tutorials.json");     //write in Unity
        writer.Write(json);
        writer.Close();
    }

    //loading all tutorials from json (as writen any json should be enclosed into {})
    public void LoadTutorials()
    {
        string path = "Tutorials";
        TextAsset asset = Resources.Load<TextAsset>(path);

        if (asset != null)
        {
            TutorialsArray tutorialsArray = JsonUtility.FromJson<TutorialsArray>(asset.text);
            Tutorials = tutorialsArray.tutorials;
            Debug.Log("tutorials loaded");
        }
        else Debug.Log("failed to load tutorials");
    }

    /// <summary>
    /// JsonUtility cannot read a top-level array, so the list is wrapped in this struct.
    /// </summary>
    public struct TutorialsArray
    {
        public Tutorial[] tutorials;
    }

}
