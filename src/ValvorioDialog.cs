/*
 * Drives one two-button confirmation dialog. show creates a ValvorioDialogUI only if none is open,
 * fills its texts, registers the negative handler with BackStack and subscribes to the UI's button
 * events. A press or the back key reaches optionSelectedHandler, which unsubscribes and cancels
 * the BackStack callback. It then compares the chosen label with the positive label and raises
 * positiveEvent or negativeEvent once the UI is tweening out and released.
 */
using UnityEngine;

public class ValvorioDialog {

    public event System.Action positiveEvent;
    public event System.Action negativeEvent;

    private const string DEFAULT_CONFIRMATION_POSITIVE = "UI-Icon-Check";
    private const string DEFAULT_CONFIRMATION_NEGATIVE = "Cancel";

    private string positive;
    private string negative;

    private System.Action backButtonCallbackOnHold;

    private ValvorioDialogUI dialogUI;

    public ValvorioDialog(string _positiveButton = DEFAULT_CONFIRMATION_POSITIVE, string _negativeButton = DEFAULT_CONFIRMATION_NEGATIVE) {
        positive = _positiveButton;
        negative = _negativeButton;
    }

    public void show(string _title, string _message) {
        showDialog(_title, _message, positive, negative);
    }

	/// <summary>
	/// Valid only while the dialog is shown; before show and after a choice, dialogUI is null and
	/// this throws.
	/// </summary>
	public void disableButton(ValvorioButtonUI.DisableButtonOption _button) {
		this.dialogUI.disableButton(_button);
	}

	public void setDescriptionAlignment(NGUIText.Alignment _alignment) {
		this.dialogUI.setDescriptionAlignment (_alignment);
	}

    private void positiveInputHandler() {
        optionSelectedHandler(this.positive);
    }

    private void negativeInputHandler() {
        optionSelectedHandler(this.negative);
    }

    /// <summary>
    /// Reopening while a UI exists keeps its texts; only the stored labels, subscriptions and
    /// tween-in are renewed.
    /// </summary>
    private void showDialog(string _title, string _message, string _positive, string _negative) {
        this.positive = _positive;
        this.negative = _negative;

		if (this.dialogUI == null) { // Unity overloaded null check; if object is null or destroyed
			this.dialogUI = ValvorioDialogUI.create();
			this.dialogUI.setTitle(_title);
			this.dialogUI.setDescription(_message);
			this.dialogUI.setPositiveLabel(_positive);
			this.dialogUI.setNegativeLabel(_negative);
			// The back key acts as the negative choice; pushed once per opened UI.
			BackStack.addCallback(negativeInputHandler);
		}

        this.dialogUI.positiveEvent -= positiveInputHandler;
        this.dialogUI.positiveEvent += positiveInputHandler;

        this.dialogUI.negativeEvent -= negativeInputHandler;
        this.dialogUI.negativeEvent += negativeInputHandler;

		this.dialogUI.tweenIn();
    }

    /// <summary>
    /// Unsubscribing first keeps a second press during the tween-out from getting back in. Labels
    /// decide the outcome, so equal positive and negative strings would both confirm.
    /// </summary>
    private void optionSelectedHandler(string _button) {
        if (this.dialogUI != null) {
            this.dialogUI.positiveEvent -= positiveInputHandler;
            this.dialogUI.negativeEvent -= negativeInputHandler;
        }

        BackStack.cancelCurrentCallback();

        if (_button == this.positive) {
            confirmationOK();
        } else {
            confirmationCancelled();
        }
    }

    /// <summary>
    /// positiveEvent fires after dialogUI is cleared, so a listener can show this dialog again and
    /// get a new UI.
    /// </summary>
    private void confirmationOK() {
        closeUIAndEventListeners();

        if (positiveEvent != null) {
            positiveEvent();
        }
    }

    private void confirmationCancelled() {
        closeUIAndEventListeners();

        // Input callback events
        if (this.dialogUI != null) {
            this.dialogUI.positiveEvent -= positiveInputHandler;
            this.dialogUI.negativeEvent -= negativeInputHandler;
        }
        if (negativeEvent != null) {
            negativeEvent();
        }
    }

    /// <summary>
    /// Clearing dialogUI at once, while the old view still tweens out, is what lets the next show
    /// build a fresh one.
    /// </summary>
    private void closeUIAndEventListeners() {

        // Close the dialog UI
        if (this.dialogUI != null) {
            this.dialogUI.positiveEvent -= positiveInputHandler;
            this.dialogUI.negativeEvent -= negativeInputHandler;

			this.dialogUI.tweenOutAndDestroy();
            this.dialogUI = null;
        }
    }
}
