/*
 * Decides when to ask the player for a rating. WantShowPopBox needs a non-empty app id stored
 * under the AppId preference; CheckTimes then compares a minigame play counter kept in PlayerPrefs
 * with a threshold and opens the RateMe dialog. RateMeListener resets the counter, and on rate or
 * cancel sets canshowpop to 0, after which no dialog is shown. This component subscribes to the
 * listener's events while enabled. The static popShowing flag keeps a second dialog from opening
 * until ResetPopShowing is called.
 */
using UnityEngine;

public class PopUpBox : MonoBehaviour
{
    const int firstDelayTimes = 10;
    const int delayTimes = 10;
    static bool popShowing;
    bool firstChecked;

    // for AppStore
    static string APP_ID;

    static bool canPopUp = true;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // The object survives scene loads; when another copy already exists, the new one destroys
        // itself, so only one set of event handlers remains.
        if (UnityObjectHelper.FindObjectsByType<PopUpBox>().Length > 1)
        {
            Destroy(gameObject);
        }
    }

    void OnEnable()
    {
        RateMeListener.OnRateClickedEvent += OnRateClicked;
        RateMeListener.OnRemindMeClickedEvent += OnRemindMeClicked;
        RateMeListener.OnCancelClickedEvent += OnCancelClicked;
    }

    void OnDisable()
    {
        RateMeListener.OnRateClickedEvent -= OnRateClicked;
        RateMeListener.OnRemindMeClickedEvent -= OnRemindMeClicked;
        RateMeListener.OnCancelClickedEvent -= OnCancelClicked;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    static bool APPIDisFine()
    {
        if (PlayerPrefs.HasKey("AppId"))
        {
            // APP_ID keeps its last value when the preference is absent; SetAppID only writes the
            // preference, which is read on the next check.
            APP_ID = PlayerPrefs.GetString("AppId");
        }
        return (APP_ID != null) && (APP_ID.Length > 0);
    }

    public static void WantShowPopBox()
    {

        if (APPIDisFine())
        {
            CheckTimes();
            Debug.Log("CheckTimes");
        }
        else
        {
            Debug.Log("APPID not Fine");
        }
    }

    static void CheckTimes()
    {
        canPopUp = (PlayerPrefs.GetInt("canshowpop", 1) == 1);
        Debug.Log("@@@@@canPopUp " + canPopUp);
        if (canPopUp)
        {
            // The first call only creates the counter and marks the first round, so nothing is
            // shown yet.
            if (!PlayerPrefs.HasKey("MinigamePlayesTimes"))
            {
                PlayerPrefs.SetInt("MinigamePlayesTimes", 0);
                PlayerPrefs.SetInt("isfirsttime", 1);
                PlayerPrefs.Save();
            }
            else
            {
                int times = PlayerPrefs.GetInt("MinigamePlayesTimes");
                int isFirstTime = PlayerPrefs.GetInt("isfirsttime", 0);

                Debug.Log("WantToPopUp####@@isFirstTime: " + isFirstTime + "  times: " + times);

                if (isFirstTime == 1)
                {//first time play
                    // Both thresholds are 10, so once ten AddMinigamePlayedTimes calls have raised
                    // the counter from 0 to 10, the next check shows the dialog.
                    if (times >= firstDelayTimes)
                    {
                        Debug.Log("%%%%%%%% Show popup first time");
                        PopShow();
                    }
                }
                else
                {//not first time play
                    if (times >= delayTimes)
                    {
                        Debug.Log("%%%%%%%% Show popup ");
                        PopShow();
                    }
                }
            }
        }
    }

    public static void AddMinigamePlayedTimes()
    {
        // Without the key, GetInt returns 0, so counting starts at one.
        int times = PlayerPrefs.GetInt("MinigamePlayesTimes");
        times++;
        PlayerPrefs.SetInt("MinigamePlayesTimes", times);
        PlayerPrefs.Save();
        Debug.Log("########## MinigamePlayesTimes:" + PlayerPrefs.GetInt("MinigamePlayesTimes"));
    }

    static void PopShow()
    {
        if (!popShowing)
        {
            popShowing = true;
            RateMe.askToRate(APP_ID, "Having fun with Happy Critters? Rate us 5 stars!", string.Empty, "Rate it 5 stars", "Remind Me Later", "No Thanks!");
        }
    }

    void OnRateClicked()
    {
        Debug.Log("canshowpop");
    }

    void OnRemindMeClicked()
    {
        Debug.Log("OnRemindMeClicked");
    }

    void OnCancelClicked()
    {
        Debug.Log("OnCancelClicked");
    }

    public static void ResetPopShowing()
    {
        popShowing = false;
    }

    public static void SetAppID(string id)
    {
        Debug.Log("Set APPID: " + id);
        PlayerPrefs.SetString("AppId", id);
    }
}
