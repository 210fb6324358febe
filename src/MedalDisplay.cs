/*
 * Shows a medal as earned or empty. The medal and its slot use the same sprite name, and setOn or
 * setOff makes exactly one of them visible.
 */
using UnityEngine;

public class MedalDisplay : MonoBehaviour {
    [SerializeField]
    UISprite medal;
    [SerializeField]
    UISprite slot;
    [SerializeField]
    UISprite contrast;
    public void setMedalSprite(string _spritename) {
        this.medal.spriteName = _spritename;
        this.slot.spriteName = _spritename;
    }
    public void setOn() {
        NGUITools.SetActive(slot.gameObject, false);
        NGUITools.SetActive(medal.gameObject, true);
    }
    public void setOff() {
        NGUITools.SetActive(slot.gameObject, true);
        NGUITools.SetActive(medal.gameObject, false);
    }
}
