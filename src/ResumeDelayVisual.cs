/*
 * Shows a fill visual that runs over two seconds when GamePause enters resuming, and hides it on
 * entering playing. PauseView calls initialize to subscribe these handlers.
 */
using UnityEngine;

public class ResumeDelayVisual : MonoBehaviour {

	[SerializeField] private FillSpriteByTime visual;

	public void initialize() {
		GamePause.resuming.onEnterEvent		-= show;
		GamePause.resuming.onEnterEvent		+= show;

		GamePause.playing.onEnterEvent		-= hide;
		GamePause.playing.onEnterEvent		+= hide;
	}

	void OnDestroy() {
		GamePause.resuming.onEnterEvent		-= show;
		GamePause.playing.onEnterEvent		-= hide;
	}

	private void show() {
		visual.show();
		visual.restart(2.0f);
	}

	private void hide() {
		visual.hide();
	}
}
