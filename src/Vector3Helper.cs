using UnityEngine;

public static class Vector3Helper 
{
    /// <summary>
    /// Vector3 is a struct, so each Modify method changes a copy and returns it. The caller's
    /// variable keeps its old value.
    /// </summary>
    public static Vector3 ModifyX(this Vector3 v, float x)
    {
        v.x = x;
        return v;
    }
    
    public static Vector3 ModifyY(this Vector3 v, float y)
    {
        v.y = y;
        return v;
    }
    
    public static Vector3 ModifyZ(this Vector3 v, float z)
    {
        v.z = z;
        return v;
    }
    
    public static Vector3 ModifyXY(this Vector3 v, float x, float y)
    {
        v.x = x;
        v.y = y;
        return v;
    }
    
    public static Vector3 ModifyYZ(this Vector3 v, float y, float z)
    {
        v.y = y;
        v.z = z;
        return v;
    }
    
    /// <summary>
    /// Depth is ignored: (0,0,5) to (3,4,-2) gives 5.
    /// </summary>
    public static float DistanceInXYPlane(Vector3 a, Vector3 b)
    {
        a.z = 0;
        b.z = 0;
        
        return Vector3.Distance(a, b);
    }
}

// Four scripts import this namespace for the Modify extensions above, which live in the global
// namespace so that scripts without the import can use them too; the declaration lets the import
// resolve.
namespace Common.Extensions { }
