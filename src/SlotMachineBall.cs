/*
 * Picks a gear reward for a slot-machine ball, optionally unlocks and saves it, and shows it on
 * the ball. Ball wear swaps the ball's material; other gear is spawned as a child under
 * targetParent. show calls setGear first, and only if a gear was found does it activate the ball,
 * grow it from near-zero scale and raise it 1.5 units, both after the given delay. reset undoes
 * this and hides the ball.
 */
using UnityEngine;

public class SlotMachineBall : MonoBehaviour {

	
	/// <summary>
	/// Static, so it is shared by every ball: the display name of the gear most recently unlocked
	/// by a selected ball.
	/// </summary>
	public static string lastRewardedName;
	
	Vector3 positionTweenOffset = new Vector3(0,1.5f,0); //UP
	/// <summary>
	/// Captured in show before the rise; reset puts the ball back here.
	/// </summary>
	Vector3 startPosition;
	
	GameObject target;
	Quaternion restRotation;
	
	[SerializeField]
	Renderer ballRenderer;
	
	[SerializeField]
	Transform targetParent;
	
	[SerializeField]
	Material defaultMaterial;
	
	public static event System.Action gearChanged;
	
	void Start()
	{
		restRotation = transform.rotation;
	}
	
	public void show(float delay, float duration, bool selected)
	{
		if(!setGear(selected)) return;
		
		startPosition = transform.localPosition;
		NGUITools.SetActive(gameObject,true);
		
		TweenScale scaleTween = UITweener.Begin<TweenScale>(gameObject, duration);
		scaleTween.from = Vector3.one*0.001f;
		scaleTween.to = Vector3.one;
		scaleTween.delay = delay;
		scaleTween.PlayForward();
		
		TweenPosition pos = UITweener.Begin<TweenPosition>(gameObject, duration);
		pos.from = transform.localPosition;
		pos.delay = delay;
		pos.to = transform.localPosition + positionTweenOffset;
		pos.PlayForward();
	}
	
	public void reset()
	{
		transform.rotation = restRotation;
		transform.localPosition = startPosition;
		// Near-zero rather than zero scale, matching the start of show's grow tween.
		transform.localScale = Vector3.one*0.001f;
		
		target.SafeDestroy();
		ballRenderer.material = defaultMaterial;
		
		NGUITools.SetActive(gameObject,false);
	}
	
	public enum rewardStyle
	{
		any,
		singleFree
	}
	
	public rewardStyle m_reward;
	
	/// <summary>
	/// Only the any style draws from every gear. Otherwise FirstTimeReward.nextReward picks the
	/// locked pool: 1 gives body wear, 2 gives face wear, and any other value gives head wear.
	/// </summary>
	GearAsset getGear()
	{
		switch(m_reward)
		{
		case rewardStyle.any:
			return GetRandomGear.getRandom();
		}
		

		if(FirstTimeReward.nextReward == 1)
			return GetRandomGear.getRandomLockedBodyWear();
		if(FirstTimeReward.nextReward == 2)
			return GetRandomGear.getRandomLockedFaceWear();
		return GetRandomGear.getRandomLockedHeadWear();
	}
	
	/// <summary>
	/// Returns false when no gear could be drawn, leaving the ball unchanged. Only a selected ball
	/// unlocks, saves and raises gearChanged, so unselected balls just display a drawn gear.
	/// </summary>
	public bool setGear(bool _selected)
	{
		GearAsset gear = getGear();
		if(gear == null)
			return false;
		
		if(_selected)
		{
			GearInventory.Instance.Unlock(gear);
			GearInventory.Instance.save();
			
			if(gearChanged != null)
				gearChanged();
			
			lastRewardedName = gear.getSafeDisplayName();
		}
		
		if (gear.gearType == GearCategoryType.BallWear)
		{
			ballRenderer.material = gear.material;
			target = null;
		}
		else
		{
			// The copy is parented under targetParent and given zero local position, identity
			// rotation and unit scale, so it sits at that anchor whatever the prefab's own
			// transform was.
			GameObject obj = (GameObject) Instantiate(gear.gameObject);
			obj.transform.parent = targetParent;
			obj.transform.setLayerRecursive(targetParent.gameObject.layer);
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale = Vector3.one;
			obj.transform.setLayerRecursive(gameObject.layer);
			Destroy(obj.collider);
			ballRenderer.material = defaultMaterial;
			target = obj;
		}
		
		return true;
	}
}
