/*
 * Runs a slot-machine panel that slides between a local x of 2000 and the origin with iTween,
 * using two option tables built once in Awake. Its labels follow static SlotMachineBox events:
 * closing a box restores the prompt and price, and a new item shows the win text with the last
 * rewarded name. When GearInventory reports no items left, the out-of-order label replaces the
 * items root, both on reset and on show.
 */
using UnityEngine;
using System.Collections;

public class SlotMachine : MonoBehaviour	{	
	[SerializeField] UILabel outOfOrder;
	[SerializeField] GameObject itemsRoot;
	[SerializeField] GameObject rotationTarget;
	[SerializeField] UILabel topLabel;
	[SerializeField] UILabel priceLabel;
	[SerializeField] SlotMachineBox[] boxes;
	public TextGradientFlash textFlash;

	System.Collections.Hashtable exitToRight=new System.Collections.Hashtable();
	System.Collections.Hashtable enterFromRight=new System.Collections.Hashtable();
	
	public static readonly int cost=5;
	void Awake(){
		exitToRight.Add("time",0.5f);
		exitToRight.Add("position",new Vector3(2000,0,0));
		exitToRight.Add("islocal",true);
		exitToRight.Add("ignoretimescale",true);

		enterFromRight.Add("time",0.5f);
		enterFromRight.Add("position",Vector3.zero);
		enterFromRight.Add("islocal",true);
		enterFromRight.Add("ignoretimescale",true);

		// The static handlers need the matching removal in OnDestroy. Calling onRewarded here
		// means the labels show the win text until a box closes.
		SlotMachineBox.boxClosed+=onReset;
		SlotMachineBox.gotNewItem+=onRewarded;
		onRewarded();
    }

	void OnDestroy(){
		SlotMachineBox.boxClosed-=onReset;
		SlotMachineBox.gotNewItem-=onRewarded;
	}

	void onReset(){
		textFlash.hide();
		topLabel.text="Pick a Box";
		priceLabel.text="Win 1 item / "+cost+ " coins";
		if( GearInventory.Instance.getItemsLeft()==0){
			NGUITools.SetActive(outOfOrder.gameObject,true);
			NGUITools.SetActive(itemsRoot,false);
		}
	}

	void onRewarded(){
		topLabel.text="You won!";
		textFlash.show(false);
		priceLabel.text=SlotMachineBall.lastRewardedName;
	}

	public void resetPosition(){
		transform.localPosition=new Vector3(2000f,0,0);
	}
	/// <summary>
	/// Every enable parks the panel off to the right, so show can tween it in to the origin.
	/// </summary>
	void OnEnable(){resetPosition();}

	public void show(){
		for(int i=0;i<boxes.Length;i++){
			boxes[i].resetAll();
			// Pending Invoke calls on each box are cancelled before the panel comes back.
			boxes[i].CancelInvoke();
		}
		NGUITools.SetActive(gameObject,true);
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject,enterFromRight);			

		if( GearInventory.Instance.getItemsLeft()==0){
			NGUITools.SetActive(outOfOrder.gameObject,true);
			NGUITools.SetActive(itemsRoot,false);
		}
	}

	public void hide(bool _tween=true){
		iTween.Stop(gameObject);
		// With _tween false, the panel only stops moving and stays where it is.
		if(_tween){
			iTween.MoveTo(gameObject,exitToRight);
		}
	}
}
