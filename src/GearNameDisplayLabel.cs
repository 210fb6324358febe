/*
 * Would show the selected head, ball and face names as "head / ball / face", with "-" for an empty
 * slot. Start destroys the object unless it is already being destroyed, and OnDestroy detaches
 * update from any category it holds.
 */
using UnityEngine;

public class GearNameDisplayLabel : MonoBehaviour 
{
	[SerializeField] UILabel gearNameDisplayLabel;
	
	string headName;
	string ballName;
	string faceName;
	
	GearCategory head;
	GearCategory ball;
	GearCategory face;

	bool isDestroyed = false;
	
	void Start()
	{
		if(isDestroyed)
		{
			return;
		}
		
		Destroy(gameObject);
	}
	
	void update()
	{
		if(isDestroyed)
		{
			return;
		}
		
		if(head.currentSelected == null)
		{
			headName = "-";
		}
		else
		{
			headName = head.currentSelected.displayName;
		}
		
		if(ball.currentSelected == null)
		{
			ballName = "-";
		}
		else
		{
			ballName = ball.currentSelected.displayName;
		}
		
		if(face.currentSelected == null)
		{
			faceName = "-";
		}
		else
		{
			faceName = face.currentSelected.displayName;
		}
		
		gearNameDisplayLabel.text = headName + " / " + ballName + " / " + faceName;
	}

	
	void OnDestroy()
	{
		// The flag makes the teardown run once; each category reference is cleared after its
		// handler is removed.
		if(isDestroyed)
		{
			return;
		}
		
		isDestroyed = true;
		
		if(head != null)
		{
			head.selectionUpdatedEvent -= update;
			head = null;
		}
		
		if(ball != null)
		{
			ball.selectionUpdatedEvent -= update;
			ball = null;
		}
		
		if(face != null)
		{
			face.selectionUpdatedEvent -= update;
			face = null;
		}
	}
	
}
