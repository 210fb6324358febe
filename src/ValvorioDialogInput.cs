/*
 * Shows a two-button dialog with a text field through ValvorioInputDialogUI and reports the typed
 * text on confirm. show creates the UI once, registers the negative handler with BackStack and
 * subscribes to the button events. Either button or the back key reaches optionSelectedHandler,
 * which unsubscribes and cancels the BackStack callback. It then compares labels and raises
 * positiveEvent with the input or negativeEvent. The UI is destroyed at once, with no tween.
 */
using UnityEngine;

public class ValvorioDialogInput {

    public event System.Action<string> positiveEvent;
    public event System.Action negativeEvent;

    private const string DEFAULT_CONFIRMATION_POSITIVE = "OK";
    private const string DEFAULT_CONFIRMATION_NEGATIVE = "Cancel";

    private string positive;
    private string negative;

    private System.Action backButtonCallbackOnHold;

    private ValvorioInputDialogUI dialogUI;

    public ValvorioDialogInput(string _positiveButton = DEFAULT_CONFIRMATION_POSITIVE, string _negativeButton = DEFAULT_CONFIRMATION_NEGATIVE) {
        positive = _positiveButton;
        negative = _negativeButton;
    }

    public void show(string _title, string _message) {
        showDialog(_title, _message, positive, negative);
    }

    private void positiveInputHandler() {
		optionSelectedHandler(this.positive);
    }

    private void negativeInputHandler() {
		optionSelectedHandler(this.negative);
    }

    /// <summary>
    /// Unlike the other dialogs, no tween is started here. A second show while the UI is open only
    /// renews the labels and subscriptions.
    /// </summary>
    private void showDialog(string _title, string _message, string _positive, string _negative) {
        this.positive = _positive;
        this.negative = _negative;
        
        if (this.dialogUI == null) {
            this.dialogUI = ValvorioInputDialogUI.create();
            this.dialogUI.setTitle(_title);
            this.dialogUI.setDescription(_message);
            this.dialogUI.setPositiveLabel(_positive);
            this.dialogUI.setNegativeLabel(_negative);
            // Back acts as the negative button; pushed once per opened UI.
            BackStack.addCallback(negativeInputHandler);
        }

        this.dialogUI.positiveEvent -= positiveInputHandler;
        this.dialogUI.positiveEvent += positiveInputHandler;

        this.dialogUI.negativeEvent -= negativeInputHandler;
        this.dialogUI.negativeEvent += negativeInputHandler;
    }

    private void optionSelectedHandler(string _button) {
        if (this.dialogUI != null) {
            this.dialogUI.positiveEvent -= positiveInputHandler;
            this.dialogUI.negativeEvent -= negativeInputHandler;
        }

        BackStack.cancelCurrentCallback();

        // With the defaults, "OK" confirms and "Cancel" cancels; equal labels would make both
        // buttons confirm.
        if (_button == this.positive) {
            confirmationOK();
        } else {
            confirmationCancelled();
        }
    }

    private void confirmationOK() {
		// Read before closing, because closeUIAndEventListeners destroys the UI and nulls
		// dialogUI.
		string currentInput = this.dialogUI.getCurrentInput();
        closeUIAndEventListeners();

        if (positiveEvent != null) {
            positiveEvent(currentInput);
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
    /// The UI is destroyed immediately, so dialogUI is already null by the time positiveEvent or
    /// negativeEvent fires.
    /// </summary>
    private void closeUIAndEventListeners() {

        // Close the dialog UI
        if (this.dialogUI != null) {
            this.dialogUI.positiveEvent -= positiveInputHandler;
            this.dialogUI.negativeEvent -= negativeInputHandler;

            this.dialogUI.destroy();
            this.dialogUI = null;
        }
    }
}
