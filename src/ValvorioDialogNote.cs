/*
 * Shows a one-button note and raises dismissedEvent once the button or the device back button
 * closes it. The first show creates a ValvorioOneButtonDialogUI, fills it and pushes inputHandler
 * onto BackStack. Both the button and the back button end in optionSelectedHandler, which unhooks
 * the UI, pops that entry, tweens the UI out and then notifies listeners.
 */
using System;
using UnityEngine;

public class ValvorioDialogNote
{
	public event Action dismissedEvent;
    
    private const string DEFAULT_BUTTON_TEXT = "UI-Icon-Check";

    private string buttonText;

    private Action backButtonCallbackOnHold;

    private ValvorioOneButtonDialogUI dialogUI;

    public ValvorioDialogNote (string _buttonText = DEFAULT_BUTTON_TEXT)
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

        // A repeat show while the UI is open keeps the old title and message and pushes no second
        // BackStack entry. Only the handler hookup and the tween-in run again.
        if( this.dialogUI == null )
        {
            this.dialogUI = ValvorioOneButtonDialogUI.create();
            this.dialogUI.setTitle( _title );
            this.dialogUI.setDescription( _message );
            this.dialogUI.setButtonLabel( _buttonText );

            // The device back button acts like pressing the button, so back and tap both dismiss
            // the note. Pushed once per opened UI, as a dismissal pops one.
            BackStack.addCallback( inputHandler );
        }

        // Removing before adding keeps a single subscription across repeated show calls.
        this.dialogUI.positiveEvent -= this.inputHandler;
        this.dialogUI.positiveEvent += this.inputHandler;
        
        this.dialogUI.tweenIn();
    }

    private void optionSelectedHandler (string _button)
    {
        if( this.dialogUI != null )
        {
            this.dialogUI.positiveEvent -= this.inputHandler;
        }
        
        // Pops the back-button callback pushed in showDialog when the UI was opened.
        BackStack.cancelCurrentCallback();
        confirmationOK();
    }

    private void confirmationOK()
    {
        // The reference is cleared before listeners run, so a dismissedEvent handler can call show
        // again and get a fresh UI.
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
            this.dialogUI.tweenOutAndDestroy();

            this.dialogUI = null;
        }
    }
}
