using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every enabled instance runs Update, but the static processed flag lets only the first one each
/// frame read input. LateUpdate clears the flag for the next frame.
/// </summary>
public class UnityInputDetectorBehaviour : MonoBehaviour
{
    // Note: make sure the same gameobject having the collider is inside this list 
    // so that they will share the same touch detection and at the same time removed without affecting the others
    private static List<UnityInputDetectorBehaviour> instances = new List<UnityInputDetectorBehaviour>();
    
    // Note: used for hold a reference to the external UnityInputDetector behaivour
    // so that OnTouchAndRelease() event can be generated as long as the game object is touched and released
    private static Dictionary<UnityInputDetectorBehaviour, List<GameObject>> lookup = new Dictionary<UnityInputDetectorBehaviour, List<GameObject>>();
    
    // if set to true, it will also allows to detect touch move
    // It is recommended to set to false because each OnTouchMove consume a lot of processing power
    // UnityInputDetector will automatically check all behaviours and detect touch move if some of them need.
    public bool detectMove;
    
    /// <summary>
    /// This is shared by all instances. The first Update of a frame sets it and LateUpdate clears
    /// it.
    /// </summary>
    private static bool processed = false;
    private static Vector3 lastMousePosition = new Vector3();
    private static bool mouseDown = false;
    
    void Awake()
    {
        // Each detector starts with its own game object as its only listener, so touch events
        // reach it even when no external listeners are added.
        instances.Add(this);
        lookup[this] = new List<GameObject>();
        lookup[this].Add(gameObject);
    }
    
    // If exclusiveCamera is not null, then that camera will check against the raycast.
    // This is to support some mobile device like HTC Tattoo, which has 
    // Camera.allCameras.Length = 12, but they are all disabled expect
    // exclusiveCamera.
    static Camera exclusiveCamera = null;
    public static void SetExclusiveCamera(Camera camera)
    {
        exclusiveCamera = camera;
    }
    
    // Reset values when disable, so when we enable it again,
    // we will call OnTouch() again instead of OnTouchMove.
    void OnDisable()
    {
        // These fields are static, so disabling any one instance resets the mouse state for all of
        // them. The next press then arrives as Began rather than Moved.
        mouseDown = false;
        lastMousePosition = new Vector3();
    }
    
    /// Detects touch
    /// Detects cursor activity on platforms other than iOS and Android
    void Update()
    {
        // ensure single execution frame, since it is a singleton
        if (processed == true)
        {
            return;
        }
        
        processed = true;
        
        bool hasMouseInput = false;
        // This stays Began when no branch below runs. It is only used when hasMouseInput is true.
        TouchPhase mousePhase = TouchPhase.Began;
        
        if (Application.platform != RuntimePlatform.IPhonePlayer
           && Application.platform != RuntimePlatform.Android) 
        {
            // mouse
            if(Input.GetMouseButtonDown(0))
            {
                hasMouseInput = true;
                mouseDown = true;
                lastMousePosition = Input.mousePosition;
                mousePhase = TouchPhase.Began;
            }
            else if(Input.GetMouseButtonUp(0))
            {
                hasMouseInput = true;
                mouseDown = false;
                mousePhase = TouchPhase.Ended;
            }
            else if(mouseDown)
            {				
                hasMouseInput = true;
                
                // A held button that does not move is reported as Stationary, which processTouchAt
                // drops.
                if (Input.mousePosition != lastMousePosition) 
                {
                    lastMousePosition = Input.mousePosition;
                    mousePhase = TouchPhase.Moved;
                } 
                else 
                {
                    mousePhase = TouchPhase.Stationary;
                }
            }
        }
        
        foreach (Touch thisTouch in Input.touches)
        {			
            processTouchAt(thisTouch.position, thisTouch.phase, thisTouch.fingerId);
        }
        
        // The mouse uses finger id 0, the same id a first real touch may carry.
        if (hasMouseInput) 
        {
            // mouse can be treated as a touch too (for webplayer/standalone users)
            processTouchAt(Input.mousePosition, mousePhase, 0);
        }
    }
    
    /// <summary>
    /// Used by List.Sort to put higher depth first, so the topmost camera gets the first raycast.
    /// </summary>
    int SortCamera(Camera a, Camera b)
    {
        // place higher depth camera first
        if (a.depth > b.depth) return -1;
        if (a.depth == b.depth) return 0;
        
        return 1;
    }
    
    bool RayCastCameras(Vector3 position, out RaycastHit info)
    {
        RaycastHit hit;
        Ray detectionRay;
        Camera[] cameras = FindObjectsOfType(typeof(Camera)) as Camera[];
        
        List<Camera> list;
        
        // An exclusive camera replaces the whole camera list, so objects seen only by other
        // cameras get no hits.
        if (exclusiveCamera != null) 
        {
            list = new List<Camera>();
            list.Add(exclusiveCamera);
        } 
        else 
        {
            list = new List<Camera>(cameras);
        }
        
        list.Sort(SortCamera);
        
        foreach (Camera sortedCamera in list)
        {
            if (!sortedCamera.enabled)
            {
                continue;
            }
            
            // raycast as the backward order as displaying
            // since higher depth mean on top of lower depth camera's view, it should have higher priority
            detectionRay = sortedCamera.ScreenPointToRay(position);
            
            // This stops at the first camera whose ray hits any collider. Lower cameras are not
            // tried, even if the hit object has no detector.
            if (Physics.Raycast(detectionRay, out hit))
            {
                info = hit;
                return true;
            }
        }
        
        // This default hit is returned when nothing is hit, so callers must check the return value
        // before reading info.
        info = new RaycastHit();
        return false;
    }
    
    private static UnityInputDetectorBehaviour lastTouchedDetector = null;
    
    void processTouchAt(Vector2 position, TouchPhase phase, int fingerId)
    {
        // Stationary and Canceled phases send no event at all, and a cancel does not reset
        // lastTouchedDetector.
        if (phase == TouchPhase.Stationary)
        {
            return;
        }
        
        if (phase == TouchPhase.Canceled)
        {
            return;
        }
        
        bool touchEnded = (phase == TouchPhase.Ended);
        bool touchStarted = (phase == TouchPhase.Began);
        
        // determine if other behaviours required move event
        bool detectMove = false;
        // Moves are raycast only if at least one registered instance asks for them.
        for (int j = 0; j < instances.Count; j++)
        {
            if (instances[j].detectMove)
            {
                detectMove = true;
                break;
            }
        }
        
        if (!(touchEnded || touchStarted || detectMove))
        {
            return;
        }
        
        RaycastHit info;
        
        // Camera must set to enable to be able to raycast
        // If all cameras are object then nothing could be raycasted
        // So there will be no object recevied touch event
        bool raycasted = RayCastCameras(position, out info);
        
        UnityInputDetectorBehaviour detector;
        
        detector = null;
        
        if (raycasted)
        {
            Collider hitCollider = info.collider;
            GameObject hitObject = hitCollider.gameObject;
            
            // A hit on a collider without this component still sends the Anywhere events below.
            detector = hitObject.GetComponent<UnityInputDetectorBehaviour>();
        }
        
        #region detector behaviour specific event
        UnityInputDetectorTouch thisTouch = new UnityInputDetectorTouch();
        string message = string.Empty;
        if (detector != null)
        {
            // Move events go only to detectors with detectMove set. Begin and end always go
            // through.
            if (detector.detectMove || touchStarted || touchEnded)
            {
                if (detector && detector.enabled) 
                {
                    bool touchAndReleased = false;
                    
                    if (touchStarted)
                    {
                        message = "OnTouch";
                        
                        // lastTouchedDetector is static and not kept per finger, so a second
                        // finger's Began replaces the first finger's target.
                        lastTouchedDetector = detector;
                    }
                    else if (touchEnded)
                    {
                        // OnTouchAndRelease fires only when the release lands on the same detector
                        // that got the last Began.
                        if (lastTouchedDetector == detector)
                        {
                            touchAndReleased = true;
                        }
                        
                        lastTouchedDetector = null;
                        
                        message = "OnTouchRelease";
                    }
                    else
                    {
                        message = "OnTouchMove";
                    }
                    
                    // This sends to the detector's own object and to every listener added through
                    // addExternalListener.
                    List<GameObject> list = lookup[detector];
                    thisTouch.fingerId = fingerId;
                    thisTouch.position = position;
                    thisTouch.source = detector;
                    
                    for (int k = 0; k < list.Count; k++)
                    {
                        list[k].SendMessage(message, thisTouch, SendMessageOptions.DontRequireReceiver);
                        
                        if (touchAndReleased)
                        {
                            list[k].SendMessage("OnTouchAndRelease", thisTouch, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }	
        }
        #endregion
        
        #region General event
        if (touchStarted || touchEnded)
        {
            if (touchStarted)
            {
                message = "OnTouchAnywhere";
            }
            else
            {
                message = "OnTouchReleaseAnywhere";
            }
            
            for (int i = 0; i < instances.Count; i++)
            {
                List<GameObject> list = lookup[instances[i]];
                thisTouch.fingerId = fingerId;
                thisTouch.position = position;
                
                int count = list.Count;
                for (int j = 0; j < count; j++)
                {
                    // Unity reports destroyed listeners as null. They are removed in place, with j
                    // and count stepped back so no element is skipped.
                    if (list[j] == null)
                    {
                        list.RemoveAt(j);
                        j--;
                        count--;
                        continue;
                    }
                    
                    list[j].SendMessage(message, thisTouch, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        else
        {
            thisTouch.fingerId = fingerId;
            thisTouch.position = position;
            message = "OnTouchMoveAnywhere";
            
            for (int i = 0; i < instances.Count; i++)
            {
                if (instances[i].detectMove)
                {
                    List<GameObject> list = lookup[instances[i]];
                    
                    int count = list.Count;
                    for (int j = 0; j < count; j++)
                    {
                        if (list[j] == null)
                        {
                            list.RemoveAt(j);
                            j--;
                            count--;
                            continue;
                        }
                        
                        list[j].SendMessage(message, thisTouch, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
        #endregion
        
    }
    
    void LateUpdate()
    {
        processed = false;
    }
    
    // External objects can use Dictionary Lookup to register / unregister
    // itself to the static UnityInputDetectorBehaviour
    public void addExternalListener(GameObject go)
    {
        lookup[this].Add(go);
    }
    
    public void removeExternalListener(GameObject go)
    {
        lookup[this].Remove(go);
    }
    
    void OnDestroy()
    {
        // Remove itself when it gets destroyed
        instances.Remove(this);
        // Removing the entry also drops every external listener registered with this instance.
        lookup.Remove(this);
    }
}
