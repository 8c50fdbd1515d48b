/*
 * Adds a VectrosityLineDrawer to this object and gives it this object's own position as its line
 * input, so moving the object traces a trail; the public methods pass straight through to that
 * drawer.
 */
using UnityEngine;

public class VectrosityGameObjectLineDrawer : MonoBehaviour {

    private VectrosityLineDrawer drawer;

    public Material material;
    public float lineWidth = 15;
    public float drawInterval = 0.1f;

    /// <summary>
    /// Width, interval and material are copied only here, so later changes to these fields do not
    /// reach the drawer.
    /// </summary>
    void Awake() {
        drawer = gameObject.AddComponent<VectrosityLineDrawer>();
        drawer.lineInput = new GetLineInput(lineInput);
        drawer.lineWidth = lineWidth;
        drawer.drawInterval = drawInterval;
        drawer.material = material;
    }

    void Start() {
    }

    public void SetColor(Color _color){
        drawer.SetColor(_color);
    }

    private Vector3 lineInput(){
        return transform.position;
    }
    
    public void StartDrawing(){
        drawer.StartDrawing();
    }
    
    public void StopDrawing() {
        drawer.StopDrawing();
    }
    
    public void Clear(){
        drawer.Clear();
    }
}
