/*
 * Cycles a widget's colour through a gradient while the component is enabled, then restores its
 * earlier colour. show captures that colour and enables Update, which samples the gradient each
 * frame until hide or an optional duration ends it.
 */
using UnityEngine;

public class TextGradientFlash : MonoBehaviour
{
	public UIWidget label;
	private float elapsed = 0f;
	public float speed = 1f;
	public Gradient flash;
	private Color original;
	private bool flashing = false;
	private bool alpha = false;
	private float duration = -1f;
	private float realTimeElapsed = 0;
	public bool animateAlphaOnStart;
	public bool playOnAwake;

	void Awake(){
		if(playOnAwake){
			alpha = animateAlphaOnStart;
		}else{
			this.enabled = false;
		}
	}

	public void show(float _duration, bool _alpha = false){
		duration = _duration;
		show(_alpha);
	}

	public void show(bool _alpha = false){
		realTimeElapsed = 0f;
		elapsed = 0f;
		alpha = _alpha;
		if(label == null){
			label = gameObject.GetComponent<UILabel>();
		}
		// The colour is captured here so hide can put it back; a flash already running keeps the
		// colour it captured.
		if(!flashing){
			original = label.color;
		}
		flashing = true;
		this.enabled = true;
	}

	public void hide(){
		duration = -1f;
		flashing = false;
		label.color = original;
		this.enabled = false;
	}
	
	void Update () {
		elapsed += Time.deltaTime*speed;
		realTimeElapsed += Time.unscaledDeltaTime;
		// elapsed%1 loops the gradient, so speed 2 runs one full cycle every half second.
		label.color = flash.Evaluate(elapsed%1f);
		if(alpha){
			label.alpha = label.color.a;
		}
		// Duration counts unscaled time, so the flash still ends while timeScale is 0; -1 disables
		// the limit.
		if(duration > 0f && realTimeElapsed > duration){
			hide();
		}
	}
}
