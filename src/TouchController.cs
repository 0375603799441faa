/*
 * Detects horizontal swipes in two ways, from raw touches in Update and from the EventSystem's
 * begin-drag callback, and reports them to the MainMenuController on the same GameObject. Both
 * paths map a rightward motion to DetecedSwipe(false) and a leftward motion to DetecedSwipe(true).
 * Vertical motion is ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// В данном скрипте обрабатывается свайп
/// </summary>
public class TouchController : MonoBehaviour, IBeginDragHandler
{
    private Vector2 fingerStartPos = Vector2.zero;
    private float fingerStartTime;

    /// <summary>
    /// A touch swipe must move more than 50 pixels and end less than 0.5 seconds after it began.
    /// </summary>
    private float minSwipeDist = 50f;
    private float maxSwipeTime = 0.5f;
    /// <summary>
    /// Set when a touch begins and cleared when it is cancelled.
    /// </summary>
    private bool isSwipe;

    private MainMenuController mainMenuControllerScript;
    /// <summary>
    /// Looks up the component lazily; if none exists it returns null and repeats the lookup on
    /// every access.
    /// </summary>
    public MainMenuController MainMenuControllerScript
    {
        get
        {
            if(mainMenuControllerScript == null)
            {
                mainMenuControllerScript = gameObject.GetComponent<MainMenuController>();
            }

            return mainMenuControllerScript;
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0)
        {
            // Start time and position are shared fields, so with several fingers each new touch
            // overwrites the start that the others are measured from.
            foreach (Touch touch in Input.touches)
            {
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        {
                            isSwipe = true;
                            fingerStartTime = Time.time;
                            fingerStartPos = touch.position;
                            break;
                        }
                    case TouchPhase.Canceled:
                        {
                            isSwipe = false;
                            break;
                        }
                    case TouchPhase.Ended:
                        {
                            // For example, a touch starting at (100, 200) and ending at (20, 210)
                            // 0.3 s later moves about 80.6 pixels. x dominates with sign -1, so it
                            // counts as a left swipe and DetecedSwipe(true) is called.
                            float gestureTime = Time.time - fingerStartTime;
                            float gestureDist = (touch.position - fingerStartPos).magnitude;

                            if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
                            {
                                Vector2 direction = touch.position - fingerStartPos;
                                Vector2 swipeType = Vector2.zero;

                                // Equal x and y magnitudes count as vertical.
                                if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
                                    swipeType = Vector2.right * Mathf.Sign(direction.x);
                                else
                                    swipeType = Vector2.up * Mathf.Sign(direction.y);

                                // Vertical swipes give swipeType.x of 0 and are dropped.
                                if (swipeType.x != 0.0f)
                                {
                                    if (swipeType.x > 0.0f)
                                    {
                                        MainMenuControllerScript.DetecedSwipe(false);
                                    }
                                    else
                                    {
                                        MainMenuControllerScript.DetecedSwipe(true);
                                    }
                                }
                            }
                            break;
                        }
                }
            }
        }
    }

    /// <summary>
    /// delta covers only the first drag movement, so the direction comes from the initial motion.
    /// Equal x and y counts as vertical. A positive x delta calls DetecedSwipe(false), as a touch
    /// swipe to the right does.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("Drag detected");
        if (Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y))
        {
            if (eventData.delta.x > 0)
            {
                // Without the controller the swipe is only logged.
                if (MainMenuControllerScript != null)
                {
                    Debug.Log("Right");
                    MainMenuControllerScript.DetecedSwipe(false);
                }
                else
                {
                    Debug.Log("No script detected");
                }
            }
            else
            {
                if (MainMenuControllerScript != null)
                {
                    Debug.Log("Left");
                    MainMenuControllerScript.DetecedSwipe(true);
                }
                else
                {
                    Debug.Log("No script detected");
                }
            }
        }
        else
        {
            // Vertical drags are logged and otherwise ignored.
            Debug.Log("Vertical swipe");
        }
    }
}
