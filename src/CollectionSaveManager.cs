/*
 * Saves and restores collection items as one text record in PersistentData.collectionData. Each
 * item is written as "id:x:y:z" followed by ",". Loading splits that record back into items,
 * parses each one, and instantiates CollectionStep1's item prefab at the stored position. The
 * single instance caches the CollectionStep1 it finds when built, and DeleteManager drops it so
 * the next Get finds the scene object again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class CollectionSaveManager
{
	// Fields
	private CollectionStep1 coll_step1;

	// Private singleton
	private static CollectionSaveManager saveManagerInst;
	private CollectionSaveManager()
	{
		coll_step1 = UnityObjectHelper.FindObjectByType<CollectionStep1>();
	}

	// Static members
	public static char PARAM_SEPERATOR = ':';
	/// <summary>
	/// Separates items in the save record; the parameter separator splits fields within one item.
	/// </summary>
	public static char OBJ_SEPERATOR = ',';


	/// <summary>
	/// Appends one record; the caller clears collectionData first, as SaveAll does. Invariant
	/// culture keeps the decimal point as ".", so a comma-decimal locale cannot collide with the
	/// "," item separator. For example, id 5 at local (1.5, -2) with sprite z 0.3 appends
	/// "5:1.5:-2:0.3,". x and y come from the transform, but z comes from GetSpriteZ.
	/// </summary>
	public void ParseForSave(CollectionItem c_item)
	{
		string position = "" + c_item.transform.localPosition.x.ToString(CultureInfo.InvariantCulture) + PARAM_SEPERATOR + c_item.transform.localPosition.y.ToString(CultureInfo.InvariantCulture)
			+ PARAM_SEPERATOR + c_item.GetSpriteZ().ToString(CultureInfo.InvariantCulture);

		string objID_string = "" + c_item.id.ToString();

		string totalStr = ""
				+ objID_string + PARAM_SEPERATOR
				+ position;

		PersistentData data = PersistentData.Get();
		data.collectionData = data.collectionData + totalStr + OBJ_SEPERATOR;

	}

	/// <summary>
	/// An empty record returns false without parsing. A failed parse wipes the stored record, so
	/// the same bad data is not read again.
	/// </summary>
	public bool TryLoad()
	{
		string loadStr = PersistentData.Get().collectionData;
		Debug.Log("LoadString: " + loadStr);

		if (loadStr.Length > 0)
		{
			bool success = TryParseString( loadStr );
			if (!success)
			{
				PersistentData.Get().collectionData = string.Empty;
			}
			return success;
		}
		return false; 
	}

	private bool TryParseString(string parsedstr)
	{
		bool success = true;

		// Get rid of the extra OBJ SEP in the end of the string
		string substr = parsedstr.Substring(0, parsedstr.Length - 1);

		// Split all collection objects
		List<string> objects = new List<string>(substr.Split(OBJ_SEPERATOR));
		
		foreach (string collObj in objects)
		{
			Debug.Log("TryParseString: " + collObj);
			string[] properties = collObj.Split(PARAM_SEPERATOR);


			// Load pos and objtype properties
			if (properties.Length > 0)
			{
				string objID_string;
				Vector3 position;

				success = ParseProperties(properties, out objID_string, out position);

				if (success)
				{
					// An id that is not a whole number makes int.Parse throw instead of returning
					// false.
					success = TryCreateItem(int.Parse(objID_string), position );
				}
			}
		}
	
		return success;
	}

	// Should not be called outside this class.
	private bool TryCreateItem(int id, Vector3 startPos)
	{
		// Instantiate the prefab
		CollectionItem collItem = (CollectionItem)Object.Instantiate( coll_step1.itemPrefab, new Vector3(0, 0, 0), Quaternion.identity );
		// Depth comes from MoveForward with the stored z, while the transform's local z is set to
		// 0 below; x and y are applied only after AddToCollection.
		collItem.Init( id );

		// Move to correct position
		collItem.MoveForward( startPos.z );
		collItem.AddToCollection();

		// Set pos, (hacky)
		collItem.transform.position = Vector3.zero;
		collItem.transform.localPosition = new Vector3(startPos.x, startPos.y, 0);
		
		if (collItem != null)
			return true;
		return false;
	}

	private bool ParseProperties(string[] properties, out string objID_string, out Vector3 position)
	{
		// Needs at least four fields: id, x, y and z. Extra fields are ignored.
		if (properties.Length < 4)
		{
			objID_string = string.Empty;
			position = Vector2.zero;
			Debug.Log("[ParseProperties] too few arguments in 'position', we need 3");
			return false;
		}
		
		objID_string = properties[0];
		position = Vector3.zero;
		// Parses in the same invariant culture used for saving. On failure objID_string is already
		// set and position may be partly filled.
		if (!float.TryParse(properties[1], NumberStyles.Float, CultureInfo.InvariantCulture, out position.x) || !float.TryParse(properties[2], NumberStyles.Float, CultureInfo.InvariantCulture, out position.y) ||
			!float.TryParse(properties[3], NumberStyles.Float, CultureInfo.InvariantCulture, out position.z))
		{
			Debug.Log("[ParseProperties] faulty input in 'position'");
			return false;
		}
		
		return true;
	}

    // Delete manager so that we reload the primary collectionData from Persistent data.
    public static void DeleteManager()
    {
        // The next Get builds a new instance, which looks up CollectionStep1 again.
        saveManagerInst = null;
    }

    public static CollectionSaveManager Get()
	{
		if (saveManagerInst == null)
			saveManagerInst = new CollectionSaveManager();

		return saveManagerInst;
	}
}
