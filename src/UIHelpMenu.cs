using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Help menu buttons. Each one forwards to a singleton.
/// </summary>
public class UIHelpMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PressedRestartGame()
    {
        MainMenuController.Instance.CallConfirmationWindow().RestartInit();
    }

    public void DeleteBundles()
    {
        ResourceManager.ClearBundles();
    }

    public void PressedChangeLanguage()
    {
        PlayerController.Instance.ChangeLanguage();
    }
}
