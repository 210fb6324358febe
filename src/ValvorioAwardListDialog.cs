/*
 * Shows a list of awards, each a left and right text, in a one-button dialog and raises
 * dismissedEvent when it closes. The button press and the back key both reach inputHandler.
 * inputHandler cancels the BackStack callback, destroys the UI at once and then notifies
 * listeners.
 */
using UnityEngine;

public class ValvorioAwardListDialog {

    public event System.Action dismissedEvent;

    private const string DEFAULT_BUTTON_TEXT = "OK";

    private string buttonText;

    private System.Action backButtonCallbackOnHold;

    private ValvorioAwardListDialogUI dialogUI;

    /// <summary>
    /// The label is stored and reused for every later show.
    /// </summary>
    public ValvorioAwardListDialog(string _buttonText = DEFAULT_BUTTON_TEXT) {
        this.buttonText = _buttonText;
    }

    public void show(ValvorioAwardListDialogUI.ItemDefinition[] _itemsToList) {
        showDialog(_itemsToList, this.buttonText);
    }

    private void inputHandler() {
        optionSelectedHandler(this.buttonText);
    }

    /// <summary>
    /// If a UI is already open, the items and label are not applied again. Only the button
    /// subscription is renewed, and removing it first keeps it single.
    /// </summary>
    private void showDialog(ValvorioAwardListDialogUI.ItemDefinition[] _itemsToList, string _buttonText) {
        this.buttonText = _buttonText;

        if (this.dialogUI == null) {
            this.dialogUI = ValvorioAwardListDialogUI.create();
            this.dialogUI.setItems(_itemsToList);
            this.dialogUI.setButtonLabel(_buttonText);
            // Pushed once per opened UI, as a dismissal cancels one.
            BackStack.addCallback(this.inputHandler);
        }

        this.dialogUI.positiveEvent -= inputHandler;
        this.dialogUI.positiveEvent += inputHandler;
    }

    private void optionSelectedHandler(string _button) {
        if (this.dialogUI != null) {
            this.dialogUI.positiveEvent -= inputHandler;
        }

        BackStack.cancelCurrentCallback();

        confirmationOK();
    }

    private void confirmationOK() {
        closeUIAndEventListeners();
        if (dismissedEvent != null) {
            dismissedEvent();
        }
    }

    private void closeUIAndEventListeners() {
        if (this.dialogUI != null) {
            this.dialogUI.positiveEvent -= inputHandler;
            this.dialogUI.destroy();
            this.dialogUI = null;
        }
    }
}
