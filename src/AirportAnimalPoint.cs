/*
 * Holds at most one animal and places it. The animal becomes a child of the point and is offset so
 * its bottom point sits on the point; if scaleAnimal is set, its x and y scale is set from
 * scaleValue.
 */
using UnityEngine;

public class AirportAnimalPoint : MonoBehaviour
{
	public bool scaleAnimal;
	public float scaleValue = 1f;
	

	private AirportAnimal animal;

	public void AttachAnimal( AirportAnimal animal )
	{
		// A null animal is ignored and any animal already held stays.
		if ( animal != null )
		{
			this.animal = animal;
			
			this.animal.transform.parent = transform;
			this.animal.transform.localPosition = GetAnimalLoacalPosition( animal );
			this.animal.transform.localScale = GetAnimalLoacalScale( animal );
		}
	}

	private Vector3 GetAnimalLoacalPosition( AirportAnimal animal )
	{
		// The offset is scaled by the same factor as the animal, so the bottom point still lands
		// on the point. Example: a bottom point at (0, -1, 0) with scaleValue 0.5 gives (0, 0.5,
		// 0).
		Vector3 animalPosition = Vector3.zero - animal.GetBottomPoint();
		if ( scaleAnimal )
		{
			animalPosition *= scaleValue;
		}
		
		return animalPosition;
	}
	
	private Vector3 GetAnimalLoacalScale(AirportAnimal animal)
	{
		Vector3 animalLoacalScale = animal.transform.localScale;
		if ( scaleAnimal )
		{
			animalLoacalScale = Vector3Helper.ModifyXY(animalLoacalScale, scaleValue, scaleValue);
		}
		
		return animalLoacalScale;
	}
	
	public AirportAnimal GetAttachedAnimal()
	{
		return animal;
	}
	
	public bool HasAnimal()
	{
		bool hasAnimal = false;
		
		if ( animal != null )
		{
			hasAnimal = true;
		}

		return hasAnimal;
	}
}
