/*
 * Plays a logo intro, loads the "Intro" level while the logo survives the load, then fades the
 * logo out and notifies a registered object before destroying itself. LateUpdate steps a state
 * machine. It starts the animation, waits for it to stop, and loads the level. It then waits for
 * loading to end and starts a one-second fade. Finally it waits for the fade's completion callback
 * to reach the final state.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZenleTixLogoScript : MonoBehaviour {
    
    private enum State
    {
        Starting,
        AnimatingIn,
        LoadingLevel,
        AnimatingOut,
        Destroying
    };
    
    private State state = State.Starting;
    private GameObject onCompleteTarget;
    
    private tk2dSprite logoSpriteComplete;
    private List<tk2dSprite> logoSpritePieces;

    void Start () {
        // Without this, the level load in LoadMain would destroy the logo before it could fade.
        DontDestroyOnLoad(gameObject);
        
        if (state == State.Starting) {
            logoSpriteComplete = transform.FindChild("LogoComplete").GetComponent<tk2dSprite>();
            // Every child tk2dSprite, including one on this object, counts as a piece except the
            // complete logo.
            List<tk2dSprite> pieces = new List<tk2dSprite>(GetComponentsInChildren<tk2dSprite>());
            pieces.Remove(logoSpriteComplete);
            logoSpritePieces = pieces;
        }
    }
    
    void LateUpdate () {
        switch(state)
        {
        case State.Starting:
            AnimationHelper.SetToPercentageAndPlay(animation, 0f);
            state = State.AnimatingIn;
            break;
        case State.AnimatingIn:
            if (!animation.isPlaying) {
                LoadMain();
                state = State.LoadingLevel;
            }
            break;
        case State.LoadingLevel:
            // The fade starts only once the level load no longer reports loading.
            if (!Application.isLoadingLevel) {
                FadeOutLogo();
                state = State.AnimatingOut;
            }
            break;
        case State.AnimatingOut:
            // Stays here until iTween calls OnAnimationComplete.
            break;
        case State.Destroying:
            OnComplete();
            Destroy(gameObject);
            break;
        }
    }
    
    private void LoadMain()
    {
        Application.LoadLevel("Intro");
    }
    
    private void FadeOutLogo()
    {
        ShowSpriteLogoComplete();
        
        // iTween drives a value linearly from 1 to 0 over one second. It calls FadeOutLogoUpdate
        // with each value and OnAnimationComplete at the end.
        iTween.ValueTo(gameObject, iTween.Hash(
            "time", 1f,
            "from", 1f, "to", 0f,
            "easetype", iTween.EaseType.linear,
            "onupdate", "FadeOutLogoUpdate", "onupdatetarget", gameObject,
            "oncomplete", "OnAnimationComplete", "oncompletetarget", gameObject
        ));
    }

    private void FadeOutLogoUpdate(float fadeValue)
    {
        Color c = logoSpriteComplete.color;
        // Only alpha changes; the colour channels are kept.
        logoSpriteComplete.color = new Color(c.r, c.g, c.b, fadeValue);
    }
    
    private void ShowSpriteLogoComplete()
    {
        logoSpritePieces.ForEach(delegate(tk2dSprite spritePiece) {
            spritePiece.renderer.enabled = false;
        });
        
        logoSpriteComplete.renderer.enabled = true;
    }
    
    private void OnAnimationComplete()
    {
        state = State.Destroying;
    }
    
    public void SetOnCompleteTarget(GameObject onCompleteTarget)
    {
        this.onCompleteTarget = onCompleteTarget;
    }
    
    private void OnComplete()
    {
        // The message goes to the registered target, with the target passed as its argument; with
        // no receiver nothing fails.
        if (onCompleteTarget != null) {
            onCompleteTarget.SendMessage("OnLogoAnimationComplete", onCompleteTarget, SendMessageOptions.DontRequireReceiver);
        }
    }
}
