/*
 * Switches between top-level menu views when a MenuViewButton is pressed, sliding the old view out
 * and the new one in with iTween. The direction comes from the buttons' world x: a button further
 * right sends the old view to the left target and brings the new one in from the right, and the
 * reverse happens otherwise. currentButton holds the shown view, and MenuView components on view
 * roots receive show and hide. setImmediate makes the same switch without animation; both paths
 * end by raising buttonSelectedEvent.
 */
using UnityEngine;
using System.Collections;
using System;

public class MenuSwitcher : MonoBehaviour {
    public MenuViewButton currentButton;

    [SerializeField]
    GameObject leftTweenTarget;
    [SerializeField]
    GameObject rightTweenTarget;

    public static event Action<MenuViewButton> buttonSelectedEvent;

    Hashtable enterFromSide = new Hashtable();
    Hashtable exitToLeft    = new Hashtable();
    Hashtable exitToRight   = new Hashtable();

    void Awake() {
        // instantiate animation tables and cache
        enterFromSide.Add("time",           0.5f);
        enterFromSide.Add("position",       Vector3.zero);
        enterFromSide.Add("islocal",        true);
        enterFromSide.Add("ignoretimescale",true);

        exitToLeft.Add("time",              0.5f);
        // Exit targets start as the tween target objects' local positions at Awake; before each
        // move they are rebuilt with the view's own z.
        exitToLeft.Add("position",          leftTweenTarget.transform.localPosition);
        exitToLeft.Add("islocal",           true);
        exitToLeft.Add("ignoretimescale",   true);
        
        exitToRight.Add("time",             0.5f);
        exitToRight.Add("position",         rightTweenTarget.transform.localPosition);
        exitToRight.Add("islocal",          true);
        exitToRight.Add("ignoretimescale",  true);

        // Removed first, so a repeated Awake does not subscribe twice.
        MenuViewButton.pressedEvent         -= onButtonPressed;
        MenuViewButton.pressedEvent         += onButtonPressed;

        MenuViewSetImmediate.setImmediate   += setImmediate;
    }
    void OnDestroy() {
        MenuViewButton.pressedEvent -= onButtonPressed;
        MenuViewSetImmediate.setImmediate -= setImmediate;
    }
    void setImmediate(MenuViewButton _button) {
        // Choosing the shown view again does nothing here.
        if (_button == currentButton) { return; }
        MenuViewButton newButton = _button;
        NGUITools.SetActive(newButton.menuViewRoot, true);
        Vector3 v3          = new Vector3(0f, 0f, newButton.menuViewRoot.transform.localPosition.z);
        // With no view shown yet, the new one is simply placed at the centre.
        if (currentButton == null) {
            newButton.menuViewRoot.transform.localPosition  = v3;
        } else {
        Vector3 v3leftIn    = new Vector3(leftTweenTarget.transform.localPosition.x, leftTweenTarget.transform.localPosition.y,  newButton.menuViewRoot.transform.localPosition.z);
        Vector3 v3rightIn   = new Vector3(rightTweenTarget.transform.localPosition.x, rightTweenTarget.transform.localPosition.y, newButton.menuViewRoot.transform.localPosition.z);
        Vector3 v3leftOut   = new Vector3(leftTweenTarget.transform.localPosition.x, leftTweenTarget.transform.localPosition.y,  currentButton.menuViewRoot.transform.localPosition.z);
        Vector3 v3rightOut  = new Vector3(rightTweenTarget.transform.localPosition.x, rightTweenTarget.transform.localPosition.y, currentButton.menuViewRoot.transform.localPosition.z);
        Vector3 v3middle    = new Vector3(0f, 0f, currentButton.menuViewRoot.transform.localPosition.z);
        // Running tweens are stopped first so they don't move the views after the jump. The old
        // view goes off screen on the side away from the new button.
        if (newButton.transform.position.x > currentButton.transform.position.x) { // right tween target down the list - slide to left
                iTween.Stop(currentButton.menuViewRoot);
                iTween.Stop(newButton.menuViewRoot);

                currentButton.menuViewRoot.transform.localPosition = v3leftOut;
                newButton.menuViewRoot.transform.localPosition = v3;
        } else {         // left stuff
                iTween.Stop(currentButton.menuViewRoot);
                iTween.Stop(newButton.menuViewRoot);

                currentButton.menuViewRoot.transform.localPosition = v3rightOut;
                newButton.menuViewRoot.transform.localPosition = v3;
        }
        } // end null check
        currentButton = newButton;
        if (buttonSelectedEvent != null) { buttonSelectedEvent(currentButton); }
    }

    void onButtonPressed(MenuViewButton _button) {
        // Pressing the shown view's button again re-runs its MenuView.show, if it has one, and
        // changes nothing else.
        if (_button == currentButton) {
            if (_button != null) {
                MenuView mv = _button.menuViewRoot.GetComponent<MenuView>();
                if (mv != null) { mv.show(); }
            }
            return;
        }
        MenuViewButton newButton = _button;

        // can show immed if it is not a view object - may have to refactor in the future
        MenuView newMV  = newButton.menuViewRoot.GetComponent<MenuView>();
        // A root without MenuView is just activated.
        if (newMV == null) {
            NGUITools.SetActive(newButton.menuViewRoot, true);
        } else {
            newMV.show();
        }
        
        // The centre keeps the view's own z, so layering is unchanged.
        Vector3 v3      = new Vector3(0f, 0f, newButton.menuViewRoot.transform.localPosition.z);

        if (currentButton == null) {  // instant is no tracked view is on - no animation
            newButton.menuViewRoot.transform.localPosition = v3;
        } else {        // animate in line with current positions
        Vector3 v3leftIn    = new Vector3(leftTweenTarget.transform.localPosition.x, leftTweenTarget.transform.localPosition.y,  newButton.menuViewRoot.transform.localPosition.z);
        Vector3 v3rightIn   = new Vector3(  rightTweenTarget.transform.localPosition.x,   rightTweenTarget.transform.localPosition.y,  newButton.menuViewRoot.transform.localPosition.z);
        Vector3 v3leftOut   = new Vector3(leftTweenTarget.transform.localPosition.x, leftTweenTarget.transform.localPosition.y,  currentButton.menuViewRoot.transform.localPosition.z);
        Vector3 v3rightOut  = new Vector3(  rightTweenTarget.transform.localPosition.x,   rightTweenTarget.transform.localPosition.y,  currentButton.menuViewRoot.transform.localPosition.z);
        Vector3 v3middle    = new Vector3(0f, 0f, currentButton.menuViewRoot.transform.localPosition.z);
        enterFromSide.Remove("position");
        enterFromSide.Add("position", v3);
        // With the new button at x 2 and the current one at x 1, the current view moves from the
        // centre to the left target. The new one starts at the right target and slides to the
        // centre, both over 0.5 s.
        if (newButton.transform.position.x > currentButton.transform.position.x) { // right tween target down the list - slide to left
                iTween.Stop(currentButton.menuViewRoot);
                iTween.Stop(newButton.menuViewRoot);

                currentButton.menuViewRoot.transform.localPosition  = v3middle;
                newButton.menuViewRoot.transform.localPosition      = v3rightIn;
                exitToLeft.Remove("position");
                exitToLeft.Add("position", v3leftOut);
                iTween.MoveTo(currentButton.menuViewRoot, exitToLeft);
                iTween.MoveTo(   newButton.menuViewRoot ,    enterFromSide);
            } else {       // left tween target previous item in the list - slide to right
                iTween.Stop(currentButton.menuViewRoot);
                iTween.Stop(newButton.menuViewRoot);

                currentButton.menuViewRoot.transform.localPosition  = v3middle;
                newButton.menuViewRoot.transform.localPosition      = v3leftIn;
                exitToRight.Remove("position");
                exitToRight.Add("position", v3rightOut);
                iTween.MoveTo(currentButton.menuViewRoot, exitToRight);
                iTween.MoveTo(    newButton.menuViewRoot , enterFromSide);
            }
        } // end null check    
        // The old view's MenuView.hide runs after its exit tween has been started.
        if (currentButton != null) { // set view as inactive
            MenuView currentMV = currentButton.menuViewRoot.GetComponent<MenuView>();
            if (currentMV != null) {
                currentMV.hide();
            }
        }
        currentButton = newButton;
        // Listeners learn of the new view only after currentButton is updated.
        if (buttonSelectedEvent != null) { buttonSelectedEvent(currentButton); }
    }
} // end script
