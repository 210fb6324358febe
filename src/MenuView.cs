/*
 * Base for a menu view: show activates its object, and hide deactivates it, then runs hideAction.
 */
using UnityEngine;
using System;
public class MenuView : MonoBehaviour {
    public Action hideAction;

    public virtual void show() {
        NGUITools.SetActive(this.gameObject, true);
    }
    public virtual void hide() {
        NGUITools.SetActive(this.gameObject, false);
        if (hideAction != null) { hideAction(); }
    }
}
