/*
 * Fills a loading label with a random tip when its object awakes, and offers static show and hide
 * calls that replace or remove the current instance. show destroys any current instance, then
 * loads the Tips prefab and adds it as a child of the transition panel; the new object's Awake
 * registers itself as Instance and picks its text.
 */
using UnityEngine;

public class Tips : MonoBehaviour
{
    [SerializeField] private UILabel tipText;
	/// <summary>
	/// Set in Awake, so it refers to the most recently awoken instance.
	/// </summary>
	private static Tips Instance;
	
	private void Awake()
	{
		Instance = this;
		tipText.text = getTip();
	}

	public static readonly string[] funTips = new string[] {
		"Loading", 
		"Party time!",
		"Get ready for it!",
		"Ready, set, DISCO!",
		"Dressing up for a party",
		"Can you feel the beat?",
		"Setting up beats and lights",
		"Hooking up speakers",
		"Looking for tips",
		"Setting up the party mood",
		"Lets get weird!",
		"Feel the music!",
		"Happy hardcore!",
		"Get your bass face on!",
		"Get your rolling face on!",
		"Turnt up!",
		"Plurnt!",
		"Trippy!",
		"Trip out!",
		"Massive!",
		"Let the bass beat louder!",
		"Everybody in the club!",
		"United hand in hand!",
		"Jump 'n' run ecstasy!",
		"We are one together!",
		"Higher and higher!",
		"Run 'n' repeat!",
		"Dash in disco!",
		"Imagination!",
		"Let's disco!",
		"Let's party!",
		"Deep faith!",
		"All united!",
		"Let's run!",
		"Together!",
		"Massive!",
		"Instincts!",
		"United!",
	};
	
	public static readonly string[] tips = new string[] {
		"Collect all stars to earn a medal",
		"Achieving new medals earns you coins",
		"Use coins to skip hard levels",
		"Party with style! Change your outfit in customization menu",
		"Out of coins? Get more from store",
        "Swipe with both fingers to switch 2 lanes at a time",
        "Swipe down while on ground to bounce",
        "Swipe down in air to slam down",
        "Use big hats to reach stars",
        "Sometimes slower is better",
        "Jumping slows you down",
        "Slam down to save time",
        "Big air slows you down",
	};
	
	private string getTip(){
		
		// The integer Range excludes its upper bound, so this draws 0, 1 or 2, and a fun tip
		// appears one time in three.
		if(Random.Range(0,3) == 0){
			return funTips[Random.Range(0,funTips.Length)];
		}else{
			return tips[Random.Range(0,tips.Length)];
		}
		
	}
	
	public static void hide(){
		// Does nothing when no instance has awoken yet.
		if(Instance!=null) Instance.gameObject.SafeDestroy();
	}
	
	public static void show(){
        if (Instance != null) Instance.gameObject.SafeDestroy();
        GameObject tipsObj = (GameObject)Resources.Load("Tips");
		NGUITools.AddChild(TransitionPanel.Instance.gameObject,tipsObj);
	}

}
