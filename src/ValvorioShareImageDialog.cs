/*
 * Shows a shared image in a two-button dialog and reports the choice through positiveEvent or
 * negativeEvent. show creates the UI and pushes negativeInputHandler onto BackStack on first use,
 * then sets the texture, hooks both buttons and tweens in. A press or the back button goes through
 * optionSelectedHandler, which unhooks, pops BackStack, tweens the UI out and raises the event
 * that matches the label passed in.
 */
using System;
using UnityEngine;

public class ValvorioShareImageDialog
{
	public event Action positiveEvent;
    public event Action negativeEvent;
    
	private const string DEFAULT_CONFIRMATION_POSITIVE	= "UI-Icon-Check";
    private const string DEFAULT_CONFIRMATION_NEGATIVE	= "Cancel";

    private string positive;
    private string negative;

    private Action backButtonCallbackOnHold;

	private ValvorioShareImageDialogUI dialogUI;

    public ValvorioShareImageDialog(string _positiveButton = DEFAULT_CONFIRMATION_POSITIVE, string _negativeButton = DEFAULT_CONFIRMATION_NEGATIVE)
    {
        this.positive = _positiveButton;
        this.negative = _negativeButton;
    }

    public void show(Texture2D _texture )
    {
        showDialog( _texture );
    }

	private void positiveInputHandler()
    {
        optionSelectedHandler(this.positive);
    }

	private void negativeInputHandler()
    {
        optionSelectedHandler(this.negative);
    }
	
	private void showDialog(
        Texture2D _texture )
    {

        // Every show resets both labels to the defaults. These are the strings
        // optionSelectedHandler compares against.
        this.positive = DEFAULT_CONFIRMATION_POSITIVE;
        this.negative = DEFAULT_CONFIRMATION_NEGATIVE;

        // A second show while the dialog is open only swaps the texture and rehooks the buttons.
        // No extra BackStack entry is pushed.
        if( this.dialogUI == null )
        {
            this.dialogUI = ValvorioShareImageDialogUI.create();
            // The back button is treated as the negative choice; pushed once per opened UI.
            BackStack.addCallback(negativeInputHandler);
        }
        this.dialogUI.setTexture( _texture );

        this.dialogUI.positiveEvent -= this.positiveInputHandler;
        this.dialogUI.positiveEvent += this.positiveInputHandler;
        this.dialogUI.negativeEvent -= this.negativeInputHandler;
        this.dialogUI.negativeEvent += this.negativeInputHandler;
        
        this.dialogUI.tweenIn();
    }

    private void optionSelectedHandler (string _button)
    {
        if( this.dialogUI != null )
        {
            this.dialogUI.positiveEvent -= this.positiveInputHandler;
            this.dialogUI.negativeEvent -= this.negativeInputHandler;
        }

        // Pops the entry pushed at creation before the dialog closes and listeners run.
        BackStack.cancelCurrentCallback();

        // The choice is recognised by its label. Anything not equal to positive counts as the
        // negative choice, including the back button, which passes the negative label.
        if( _button == this.positive )
        {
            confirmationOK();
        }
        else
        {
            confirmationCancelled();
        }
    }

    private void confirmationOK()
    {
        closeUIAndEventListeners();

        if (this.positiveEvent != null)
        {
            this.positiveEvent.Invoke();
        }
    }

    private void confirmationCancelled()
    {
        closeUIAndEventListeners();

        if( this.dialogUI != null )
        {
            this.dialogUI.positiveEvent -= this.positiveInputHandler;
            this.dialogUI.negativeEvent -= this.negativeInputHandler;
        }

        if (this.negativeEvent != null)
        {
            this.negativeEvent.Invoke();
        }
    }

    private void closeUIAndEventListeners()
    {
        if( this.dialogUI != null )
        {
            this.dialogUI.positiveEvent -= this.positiveInputHandler;
            this.dialogUI.negativeEvent -= this.negativeInputHandler;

            // Listeners run right after this call while the tween-out is still playing. The
            // reference is already null, so a new show builds a new UI.
            this.dialogUI.tweenOutAndDestroy();

            this.dialogUI = null;
        }
    }
}
