/*
 * Runs a scene change behind an animated overlay. LoadScene stores the target in static fields and
 * additively loads the "loader" scene. A Loader there plays its animation in, then loads "empty",
 * then the target scene. It then waits for additional scenes and texture loaders before playing
 * out. Update advances a State machine at most one step per frame, and only once
 * Application.isLoadingLevel is false. IsLoading stays true from LoadScene until OnAnimatedOut.
 */
using UnityEngine;
using System.Collections.Generic;

public class Loader : DispatchingMonoBehaviour {
    enum State {
        AnimatingIn,
        LoadingEmpty,
        LoadingScene,
		LoadingAtlases,
		LoadingOverlay,
		AnimatingOut
    }
    /// <summary>
    /// The code steps through AnimatingIn, LoadingEmpty, LoadingScene, LoadingOverlay,
    /// LoadingAtlases, AnimatingOut, which is not the order the enum declares them in.
    /// </summary>
    State state;
    private static string nextScene;
    private static bool loading;

	private tk2dTextureLoader atlasLoader;
	
    // load a scene with the loader overlay on top.
    // the scene will be loaded between the plume animate in / out
    public static void LoadScene(string sceneName) {

		Debug.Log("LoadScene() " + sceneName);
        nextScene = sceneName;
        loading = true;
        Application.LoadLevelAdditive("loader");
    }
	
	List<AudioVolumeControl> musics;

    void Start() {
		
		Debug.Log("Start loader");
		DispatchMessage("OnStartLoadSequence");
		
        // Keeps this object alive through the non-additive LoadLevel calls below, which otherwise
        // destroy the objects of the current scene.
        DontDestroyOnLoad(gameObject);
        state = State.AnimatingIn;
        animation.Play();
        animation.Sample(); // freezes at first frame until next frame
		
    }

    void OnAnimatedIn() {
		
		// Speed 0 holds the overlay in place while scenes load; it is set back to 1 in
		// LoadingAtlases so the animation can play out.
		AnimationHelper.SetPlaySpeed(animation, 0f);
        state = State.LoadingEmpty;
		
		MusicManager.StartMusicFor(nextScene);
		
		
        // Going through "empty" first means the old scene is gone before the target scene starts
        // loading.
        Application.LoadLevel("empty");
		
    }

    void OnAnimatedOut() {
        loading = false;
		DispatchMessage("OnLoadAnimationComplete");
        // destroy self
        GameObject.Destroy(gameObject);
    }

    void Update() {
		
		Debug.Log("Loader - " + state);
		
        switch (state) {
            case State.LoadingEmpty:
                if (!Application.isLoadingLevel) {
                    state = State.LoadingScene;
                    Application.LoadLevel(nextScene);
                }

                break;
            case State.LoadingScene:
                if (!Application.isLoadingLevel) {
                    state = State.LoadingOverlay;
					
					DispatchMessage("OnLoadAdditionalScenes");
                }
                break;
			case State.LoadingOverlay:
				if(!Application.isLoadingLevel) {
					state = State.LoadingAtlases;
				}
				break;
			case State.LoadingAtlases:
				
				// The first pass only looks for any loader. If there are none, loading finishes at
				// once; otherwise every loader is checked from the next frame on.
				if(atlasLoader == null) {
					
					atlasLoader = FindObjectOfType(typeof(tk2dTextureLoader)) as tk2dTextureLoader;
					
					if(atlasLoader == null) {
						state = State.AnimatingOut;
						AnimationHelper.SetPlaySpeed(animation, 1f);
						
						DispatchMessage("OnLoadSequenceComplete");
						
					} else {
						
					}
					
					
				} else {
					
				
					tk2dTextureLoader[] itemsInScene = FindObjectsOfType(typeof(tk2dTextureLoader)) as tk2dTextureLoader[];
				   
				   
			   
					bool allLoaded = true;
					
					// A single loader that is not done keeps the state in LoadingAtlases, so this
					// whole check repeats every frame.
					foreach(tk2dTextureLoader item in itemsInScene) {
						
						if(!item.isDoneLoading()) {
							allLoaded = false;
						}
						
					}
					
					if(allLoaded) {
						state = State.AnimatingOut;
						AnimationHelper.SetPlaySpeed(animation, 1f);
						
						// Dispatched once, when all atlases are done.
						DispatchMessage("OnLoadSequenceComplete");
					}
					
				}
				
				break;
        }
    }

    public static bool IsLoading() {
        return loading;
    }
    
    public static string GetCurrentScene () {
        return nextScene;
    }
}
