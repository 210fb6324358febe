/*
 * Drives one two-button dialog that shows a cost icon and text beside its title and message. show
 * creates a ValvorioCostDialogUI only if none is open, registers the negative handler with
 * BackStack and subscribes to the UI's button events. A press or the back key reaches
 * optionSelectedHandler, which unsubscribes and cancels the BackStack callback. It then compares
 * the chosen label with the positive label and raises positiveEvent or negativeEvent, after the UI
 * starts tweening out and is released.
 */
using UnityEngine;

public class ValvorioCostDialog {

    public event System.Action positiveEvent;
    public event System.Action negativeEvent;

    private const string DEFAULT_CONFIRMATION_POSITIVE = "UI-Icon-Check";
    private const string DEFAULT_CONFIRMATION_NEGATIVE = "Cancel";

    private string positive;
    private string negative;

    private System.Action backButtonCallbackOnHold;

    private ValvorioCostDialogUI dialogUI;

    /// <summary>
    /// The labels double as identities, because optionSelectedHandler tells the buttons apart only
    /// by string comparison with positive.
    /// </summary>
    public ValvorioCostDialog(string _positiveButton = DEFAULT_CONFIRMATION_POSITIVE,
        string _negativeButton = DEFAULT_CONFIRMATION_NEGATIVE) {
        positive = _positiveButton;
        negative = _negativeButton;
    }

    public void show(string _title, string _message, string _costIcon, 
        string _costText, Color _costIconColor, Color _costTextColor) {
        showDialog(_title, _message, positive, negative, _costIcon, _costText, _costIconColor, _costTextColor);
    }

    private void positiveInputHandler() {
        optionSelectedHandler(this.positive);
    }

    private void negativeInputHandler() {
        optionSelectedHandler(this.negative);
    }

    private void showDialog(string _title, string _message, string _positive, string _negative,
        string _costIcon, string _costText, Color _costIconColor, Color _costTextColor) {
        this.positive = _positive;
        this.negative = _negative;

        // If the UI is already open, the new title, message, cost and labels are not shown. Only
        // the stored labels, the subscriptions and the tween-in are renewed.
        if (this.dialogUI == null) {
            this.dialogUI = ValvorioCostDialogUI.create();
            this.dialogUI.setTitle(_title);
            this.dialogUI.setDescription(_message);
            this.dialogUI.setCostLabel(_costIcon, _costText, _costIconColor, _costTextColor);
            this.dialogUI.setPositiveLabel(_positive);
            this.dialogUI.setNegativeLabel(_negative);
            // Back behaves like the negative button; pushed once per opened UI.
            BackStack.addCallback(negativeInputHandler);
        }

        this.dialogUI.positiveEvent -= positiveInputHandler;
        this.dialogUI.positiveEvent += positiveInputHandler;

        this.dialogUI.negativeEvent -= negativeInputHandler;
        this.dialogUI.negativeEvent += negativeInputHandler;

		this.dialogUI.tweenIn();
    }

    /// <summary>
    /// Example with the defaults: the negative handler passes "Cancel", which differs from
    /// "UI-Icon-Check", so confirmationCancelled runs. If both labels were the same string, either
    /// button would confirm.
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
    /// The UI is released before positiveEvent fires, so a listener may call show again and get a
    /// fresh UI.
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
