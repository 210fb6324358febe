/*
 * Shows a level-complete dialog with one button and raises dismissedEvent once the button or the
 * device back button closes it. The first show creates a ValvorioOneButtonDialogUI named
 * "ValvorioLevelCompleteDialogUI", fills it and pushes inputHandler onto BackStack. The dialog
 * appears without a tween-in and is destroyed at once on dismissal.
 */
using System;
using UnityEngine;

public class ValvorioDialogTrackComplete
{
	public event Action dismissedEvent;
    
    private const string DEFAULT_BUTTON_TEXT = "OK";

    private string buttonText;

    private Action backButtonCallbackOnHold;

    private ValvorioOneButtonDialogUI dialogUI;

    public ValvorioDialogTrackComplete (string _buttonText = DEFAULT_BUTTON_TEXT)
    {
        this.buttonText = _buttonText;
    }

    public void show (string _title, string _message)
    {
        showDialog( _title, _message, this.buttonText);
    }
    
    private void inputHandler()
    {
        optionSelectedHandler(this.buttonText);
    }

    private void showDialog (string _title, string _message, string _buttonText)
    {
        this.buttonText = _buttonText;

        // Later show calls while the dialog is open leave its text as it was and push nothing more
        // onto BackStack.
        if( this.dialogUI == null )
        {
            this.dialogUI = ValvorioOneButtonDialogUI.create("ValvorioLevelCompleteDialogUI");
            this.dialogUI.setTitle( _title );
            this.dialogUI.setDescription( _message );
            this.dialogUI.setButtonLabel( _buttonText );
            // Back button dismisses, just like the OK button; pushed once per opened UI.
            BackStack.addCallback( inputHandler );
        }

        // Unsubscribing first keeps one handler even if show runs twice.
        this.dialogUI.positiveEvent -= this.inputHandler;
        this.dialogUI.positiveEvent += this.inputHandler;
    }

    private void optionSelectedHandler (string _button)
    {
        if( this.dialogUI != null )
        {
            this.dialogUI.positiveEvent -= this.inputHandler;
        }
        
        // The entry pushed at creation is popped before the UI closes and dismissedEvent listeners
        // run.
        BackStack.cancelCurrentCallback();
        confirmationOK();
    }

    private void confirmationOK()
    {
        closeUIAndEventListeners();

        if (this.dismissedEvent != null)
        {
            this.dismissedEvent.Invoke();
        }
    }

    private void closeUIAndEventListeners()
    {
        if( this.dialogUI != null )
        {
            this.dialogUI.positiveEvent -= this.inputHandler;
            // This destroys at once, with no tween. destroy() itself ignores a second call.
            this.dialogUI.destroy();

            this.dialogUI = null;
        }
    }
}
