/*
 * Stores the forbidden items placed on the AirportAnimal of the same object, and exposes them and
 * a security item through getters.
 */
using UnityEngine;
using System.Collections.Generic;

/*
Holds the security item and the forbidden items attached to an animal
*/

public class AnimalItemHolder : DispatchingMonoBehaviour {
	private SecurityItem securityitem;
	private List<ForbiddenItem> forbiddenitems;
	private int index_counter;



	void Awake()
	{
		forbiddenitems = new List<ForbiddenItem>();
	}

	void Update () {
	
	}
	
	public void AttachForbiddenItem(ForbiddenItem forbiddenitem)
	{
		// index_counter picks the point, so the nth item added goes to point n. The animal must
		// offer at least as many points as items attached.
		ForbiddenItemPoint point = GetAnimal().GetForbiddenItemPointsList()[index_counter];
		forbiddenitem.AttachToPoint(point);
		forbiddenitem.Disable();
		forbiddenitem.DisableRenderer();

		forbiddenitems.Add(forbiddenitem);
		index_counter++;
	}

	public SecurityItem GetSecurityItem()
	{
		return securityitem;
	}

	public List<ForbiddenItem> GetForbiddenItems()
	{
		return forbiddenitems;
	}

	public AirportAnimal GetAnimal()
	{
		return GetComponent<AirportAnimal>();
	}
}
