/*
 * Chooses a render width once per run and, when the native screen is wider, requests it fullscreen
 * at the native aspect ratio. Start then waits until the switch shows or a timeout passes, reveals
 * enableTarget, and loads the next scene by build index after two seconds.
 */
using UnityEngine;
using System.Collections;

public class ChessSetting : MonoBehaviour
{
    /// <summary>
    /// Static, so the native size and isInitiated survive scene loads and later instances skip the
    /// resolution step.
    /// </summary>
    public static int nativeWidth=0;
    public static int nativeHeight;
    public static bool isInitiated;
    public GameObject enableTarget;
    private bool waitForChange;
    public int width = 1920;
    public float timedOut = 2;
    void Awake()
    {
        waitForChange = false;
        if (enableTarget)
            enableTarget.SetActive(false);
        if (!isInitiated)
        {
            isInitiated = true;
            nativeWidth = Screen.width;
            //default width is 1920
            nativeHeight = Screen.height;
            // Example: native 2560x1440 keeps 1920 and requests 1920x1080 by integer math; native
            // 1600x900 drops to 1024 and requests 1024x576. Below 1024 nothing is requested, so
            // Start waits out the timeout.
            if (nativeWidth < width)
                width = 1024;
            waitForChange = true;
            if (nativeWidth > width) 
                Screen.SetResolution(width, width * Screen.height / Screen.width, true);
            Debug.Log("Native Resolution = " + nativeWidth + ", " + nativeHeight);
        }
    }
    IEnumerator Start()
    {
        if (waitForChange)
        {
            // Polls every 0.1 s; a timedOut of 2 allows about twenty checks before giving up and
            // adopting the width actually in use.
            while (Screen.width != width)
            {
                timedOut -= 0.1f;
                if (timedOut < 0)
                    break;
                yield return new WaitForSeconds(0.1f);
            }
            if (timedOut < 0)
            {
                Debug.Log("Resolution Unsupported :  " + width + ", " + Mathf.FloorToInt((float)width * Screen.height / Screen.width));
                width = Screen.width;
            }
        }
        if (enableTarget)
            enableTarget.SetActive(true);
        yield return new WaitForSeconds(2);
        Application.LoadLevel(Application.loadedLevel+1);
    }
}
