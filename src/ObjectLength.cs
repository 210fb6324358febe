/*
 * Holds a serialized length; getLengthFrom reads the first ObjectLength on an instance or its
 * children and returns 0 when there is none.
 */
using UnityEngine;

public class ObjectLength : MonoBehaviour
{
	[SerializeField]
	float length;

	public virtual float getLength(){
		return length;
	}

	static public float getLengthFrom(GameObject instance){
		ObjectLength objecLength = instance.GetComponentInChildren<ObjectLength> ();
		if (objecLength != null) {
			return objecLength.getLength();
		}
		return 0;
	}
}
