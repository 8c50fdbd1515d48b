/*
 * Records points sampled from the lineInput delegate while drawing is on and renders them as one
 * continuous 3D Vectrosity line. Update takes at most one sample per drawInterval and skips
 * samples closer than minDrawDistance to the previous point. AddPoint creates the line at the
 * second point and redraws it on every point it adds. lineInput must be assigned before
 * StartDrawing.
 */
using UnityEngine;
using System.Collections.Generic;

public class VectrosityLineDrawer : MonoBehaviour {
		
	public GetLineInput lineInput;

	public Material material;
	public float lineWidth = 15;
	public float drawInterval = 0.1f;
	private float minDrawDistance = 0.01f;
	
	private Color color = Color.white;
		
	void Start () {
				
	}
	
	bool drawing = false;
	float lastDrawTime = 0;
	
	List<Vector3> points;
	VectorLine lineGraphic;
	
	void Update () 
	{
		if(drawing) 
		{		
			// Real time is used, so sampling goes on while the game's time scale is changed; an
			// interval of 0.1 gives at most ten points a second.
			if(Time.realtimeSinceStartup - lastDrawTime > drawInterval) 
			{
				lastDrawTime = Time.realtimeSinceStartup;
							
				Vector3 currentPoint = lineInput();
				// Each point takes this object's depth, whatever z the input returns.
				currentPoint.z = transform.position.z;
				
				if(points.Count == 0) 
				{	
					AddPoint(currentPoint);
				}
				else 
				{		
					Vector3 lastPoint = points[points.Count - 1];	
					
					if(Vector3.Distance(currentPoint, lastPoint) >= minDrawDistance) 
					{
						AddPoint(currentPoint);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns a copy, so callers cannot alter the trail; an empty list comes back before the first
	/// StartDrawing.
	/// </summary>
	public List<Vector3> GetPoints(){
		if(points != null)
			return new List<Vector3>(points);

		return new List<Vector3> ();
	}
	
	public bool IsDrawing() 
	{
		return drawing;
	}
	
	public void StartDrawing() 
	{			
		// A new point list is started, but the previous line stays on screen until the second new
		// point replaces it.
		points = new List<Vector3>();
		drawing = true;
	}
	
	public void StopDrawing() 
	{					
		drawing = false;		
	}
	
	public void Clear(){
		if(lineGraphic != null){
			Vector.DestroyLine(ref lineGraphic);
		}
		// The points go too, so that a trail still drawing starts a new line.
		points = new List<Vector3>();
	}
	
	public void DrawPoints(List<Vector3> points){
        // Nothing is drawn until the line exists and there are two or more points. Each call
        // recolours every point with the current colour, resizes the line to the whole list and
        // draws it again.
        if(points != null && points.Count > 1 && lineGraphic != null){
            Color[] tempColors = new Color[points.Count];
            
            for(int i=0;i<tempColors.Length;i++) 
            {
                tempColors[i] = color;
            }
            lineGraphic.lineColors = tempColors;	
            lineGraphic.Resize(points.ToArray());
            Vector.SetTextureScale(lineGraphic, 1);
            Vector.DrawLine3D(lineGraphic);
        }
    }
	
	public void SetColor(Color _color)
	{
        this.color = _color;
		// Redraws at once in the new colour; before StartDrawing the point list is null and
		// nothing is drawn.
		DrawPoints(points);
	}
	
	void AddPoint(Vector3 point) 
	{
		points.Add(point);
		// The line object is created on the second point because a line needs at least two; an
		// earlier trail's line is destroyed first.
		if(points.Count == 2)
		{
			Vector.DestroyLine(ref lineGraphic);
			lineGraphic = new VectorLine(string.Empty, points.ToArray(), material, lineWidth, LineType.Continuous, Joins.Fill);
		}	
		
	    DrawPoints(points);
	}
	
	void OnDestroy() {
		Vector.DestroyLine (ref lineGraphic);
	}
}
