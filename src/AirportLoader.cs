/*
 * Loads scenes and sets up each scene's extras. The static Load* methods record what the next
 * scene needs in static flags, then call Loader.LoadScene. The loader instance reads those flags
 * in its load callbacks. It adds a back button and a big-animal scene, and it creates a step
 * manager and wires it to a listener. LoadGameForAnimal turns the extras on and LoadNonGameScene
 * clears them all. Every public load method does nothing while Loader.IsLoading() is true.
 */
using System;
using UnityEngine;

public class AirportLoader : DispatchingMonoBehaviour
{
    /// <summary>
    /// These fields are static so the choices made by the static Load* methods stay in place until
    /// the instance callbacks read them after the scene load.
    /// </summary>
    private static bool createStepManager = false;
    private GameStepManager stepManager;
    private static bool loadBackButton = false;
    private static AnimalType loadBigAnimalType = AnimalType.None;
    private LoaderObjectFader objectFader;
    private GameObject loaderAirplane;
    private static string savedMinigameName = string.Empty;
    private AudioSource takeOffSound;

    void Awake()
    {
        loaderAirplane = transform.Find("LoaderCamera/Airplane").gameObject;
        takeOffSound = loaderAirplane.transform.Find("TakeOffSound").GetComponent<AudioSource>();
        objectFader = GetComponentInChildren<LoaderObjectFader>();
        MiniGameTester.allowTesters = false;
        // Registers this object with the Loader so the Loader's load events reach the handler
        // methods below.
        GetComponent<Loader>().AddEventListener(gameObject);
    }

    private void OnLoadAdditionalScenes()
    {
        if (loadBackButton)
        {
            Application.LoadLevelAdditive("backButton");
        }
        // The home button and collection scenes are added only when the current scene is
        // "airport".
        LoadAdditionalMainParts();
        LoadAdditionalAnimal();
    }

    private void LoadAdditionalMainParts()
    {
        if (Loader.GetCurrentScene() == "airport")
        {
            Application.LoadLevelAdditive("homeButton");
            Application.LoadLevelAdditive("collection");
        }
    }

    private void OnLoadSequenceComplete()
    {
        if (createStepManager)
        {
            CreateStepManager();
        }
        // InitStepManager is called even when no step manager was created this time. It checks for
        // null, so non-game scenes pass through it harmlessly.
        InitStepManager();
        // This is forwarded only after the step manager is initialized, so our own listeners see a
        // ready step manager.
        DispatchMessage("OnLoadSequenceComplete", this);
    }

    private void OnLoadAnimationComplete()
    {
        DispatchMessage("OnLoadAnimationComplete", this);
    }

    public void OnAircraftTakeOff()
    {
        takeOffSound.Play();
        transform.Find("LoaderCamera/Airplane/Shadow/ShadowSprite").renderer.enabled = false;
    }

    private void LoadAdditionalAnimal()
    {
        Debug.Log("loadAnimal: " + loadBigAnimalType.ToString());
        if (loadBigAnimalType != AnimalType.None)
        {
            // The scene name is "biganimal" followed by the lowercased enum name; for example, a
            // value named Foo gives "biganimalfoo".
            string nextAnimalName = "biganimal" + loadBigAnimalType.ToString().ToLower();
            Application.LoadLevelAdditive(nextAnimalName);
        }
    }

    private void CreateStepManager()
    {
        Debug.Log("CreateStepManager");
        GameObject stepManagerObj = new GameObject("stepmanager");
        stepManager = stepManagerObj.AddComponent<GameStepManager>();
    }

    private void InitStepManager()
    {
        if (stepManager != null)
        {
            stepManager.Initialize();
            GameObject listenerObj = new GameObject("gameStepListener");
            listenerObj.AddComponent<AirportGameStepListener>();
            // The listener's OnStepsCompleted counts the minigame and calls OnMiniGameFinished,
            // which returns to the airport.
            stepManager.AddEventListener(listenerObj);
        }
    }

    /* LOAD SCENES FUNCTIONS */

    public static void LoadIntro()
    {
        if (!Loader.IsLoading())
        {
            LoadNonGameScene("intro");
        }
    }

    public static void LoadParentsPage()
    {
        if (!Loader.IsLoading())
        {
            LoadNonGameScene("parents");
        }
    }

    public static void OnMiniGameFinished()
    {
        // Statistics are recorded before LoadAirport is called. If a load is already running,
        // LoadAirport does nothing but the statistics are still recorded.
        MinigameStatistics.GetInstance().OnMinigameCompleted();     //log play time and RECORD STATISTICS
        PopUpBox.AddMinigamePlayedTimes();          //log playedTimes Score
        LoadAirport();
    }

    public static void OnMiniGameCancelled()
    {
        MinigameStatistics.GetInstance().OnBackButtonPressed();     //RECORD STATISTICS
        LoadAirport();
    }

    public static void LoadAirport()
    {
        if (!Loader.IsLoading())
        {
            LoadNonGameScene("airport");
        }
    }

    public static void LoadTestScene()
    {
        if (!Loader.IsLoading())
        {
            LoadNonGameScene("testScene");
        }
    }

    static void LoadNonGameScene(string sceneName)
    {
        if (!Loader.IsLoading())
        {
            // Clears every flag set by LoadGameForAnimal, so the next scene gets no back button,
            // no big animal and no step manager.
            createStepManager = false;
            loadBackButton = false;
            loadBigAnimalType = AnimalType.None;
            savedMinigameName = string.Empty;
            Loader.LoadScene(sceneName);
        }
    }

    public static void LoadGameForAnimal(MinigameType minigameType, AnimalType bigAnimalType)
    {
        if (!Loader.IsLoading())
        {
            createStepManager = true;
            loadBackButton = true;
            savedMinigameName = minigameType.ToString();
            loadBigAnimalType = bigAnimalType;
            // Scene names are the lowercased minigame enum name, while savedMinigameName keeps the
            // original casing.
            string sceneName = minigameType.ToString().ToLower(); ;
            // Statistics start under the lowercased scene name before the load begins.
            MinigameStatistics.GetInstance().TryBeginStatistics(sceneName);
            Loader.LoadScene(sceneName);
        }
    }

    public void StartFadeOut()
    {
        objectFader.StartFadeOut();
        FadeOutAirplane();
    }

    private void FadeOutAirplane()
    {
        // Fades the airplane to fully transparent white over one second, in parallel with the
        // object fader.
        iTween.ColorTo(loaderAirplane,
            new Color(1f, 1f, 1f, 0f),
            1f);
    }
}
