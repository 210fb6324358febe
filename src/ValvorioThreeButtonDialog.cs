/*
 * Shows a three-choice dialog and reports the pick through positiveEvent, negativeEvent or
 * cancelEvent. showDialog stores the three labels and, on first use, creates and fills a
 * ValvorioThreeButtonDialogUI. It also pushes cancelInputHandler onto BackStack so the back button
 * counts as cancel, hooks the three button events and tweens in. Each handler passes its label to
 * optionSelectedHandler, which unhooks, pops BackStack and picks a response by comparing labels.
 * Each response tweens the UI out and clears it before raising its event.
 */
using System;
using UnityEngine;

public class ValvorioThreeButtonDialog
{
	public event Action positiveEvent;
    public event Action negativeEvent;
    public event Action cancelEvent;
    
	private const string DEFAULT_CONFIRMATION_POSITIVE	= "UI-Icon-Check";
    private const string DEFAULT_CONFIRMATION_NEGATIVE	= "No";
    private const string DEFAULT_CONFIRMATION_CANCEL	= "UI-Icon-Menu";

    private string positive;
    private string negative;
    private string cancel;

    private Action backButtonCallbackOnHold;

	private ValvorioThreeButtonDialogUI dialogUI;

    public ValvorioThreeButtonDialog(string _positiveButton = DEFAULT_CONFIRMATION_POSITIVE, string _negativeButton = DEFAULT_CONFIRMATION_NEGATIVE, string _cancelButton = DEFAULT_CONFIRMATION_CANCEL)
    {
        this.positive = _positiveButton;
        this.negative = _negativeButton;
        this.cancel = _cancelButton;
    }

    public void show(string _title, string _message)
    {
        // Passes the stored labels, so show reuses whatever the constructor or the last showDialog
        // set.
        showDialog(_title, _message, this.positive, this.negative, this.cancel);
    }
    
	/// <summary>
	/// Goes straight to dialogUI, so this must be called after show and before a choice closes the
	/// dialog.
	/// </summary>
	public void disableButton(ValvorioButtonUI.DisableButtonOption _button)
	{
		this.dialogUI.disableButton(_button);
	}

	/// <summary>
	/// Like disableButton, this needs an open dialog.
	/// </summary>
	public void setDescriptionAlignment(NGUIText.Alignment _alignment)
    {
        this.dialogUI.setDescriptionAlignment(_alignment);
    }

	private void positiveInputHandler()
    {
        optionSelectedHandler(this.positive);
    }

	private void negativeInputHandler()
    {
        optionSelectedHandler(this.negative);
    }

	private void cancelInputHandler()
    {
        optionSelectedHandler(this.cancel);
    }
	
	/// <summary>
	/// Public, so callers can set all labels per call. The labels are stored first because later
	/// presses are compared against them.
	/// </summary>
	public void showDialog(
            string _title, 
            string _message,
			string _positive,
			string _negative,
			string _cancel
		)
    {
        this.positive = _positive;
        this.negative = _negative;
        this.cancel = _cancel;

        // While the dialog is already open, the new labels are stored for comparison, but the UI
        // keeps showing the old text and no extra BackStack entry is pushed.
        if( this.dialogUI == null )
        {
            this.dialogUI = ValvorioThreeButtonDialogUI.create();
            this.dialogUI.setTitle( _title );
            this.dialogUI.setDescription( _message );
			this.dialogUI.setPositiveLabel( _positive );
            this.dialogUI.setNegativeLabel( _negative );
			this.dialogUI.setCancelLabel( _cancel );
            // The device back button picks the cancel choice; pushed once per opened UI.
            BackStack.addCallback(cancelInputHandler);
        }

        this.dialogUI.positiveEvent -= this.positiveInputHandler;
        this.dialogUI.positiveEvent += this.positiveInputHandler;
        this.dialogUI.negativeEvent -= this.negativeInputHandler;
        this.dialogUI.negativeEvent += this.negativeInputHandler;
        this.dialogUI.cancelEvent -= this.cancelInputHandler;
        this.dialogUI.cancelEvent += this.cancelInputHandler;
        
        this.dialogUI.tweenIn();
    }

    private void optionSelectedHandler (string _button)
    {
        if( this.dialogUI != null )
        {
            this.dialogUI.positiveEvent -= this.positiveInputHandler;
            this.dialogUI.negativeEvent -= this.negativeInputHandler;
            this.dialogUI.cancelEvent -= this.cancelInputHandler;
        }

        // Pops the entry pushed at creation, whichever button was used.
        BackStack.cancelCurrentCallback();

        // The branch is chosen by label, in the order positive, negative, cancel. With duplicate
        // labels the earlier branch wins: if negative and cancel are both "No", the back button
        // raises negativeEvent.
        if( _button == this.positive )
        {
            responsePositive();
        }
        else if ( _button == this.negative )
        {
            responseNegative();
        }
        else
        {
            responseCancel();
        }
    }

    private void responsePositive()
    {
        // The UI is closed and the reference cleared before listeners run, so a handler may open a
        // new dialog.
        closeUIAndEventListeners();

        if (this.positiveEvent != null)
        {
            this.positiveEvent.Invoke();
        }
    }

    private void responseNegative()
    {
        closeUIAndEventListeners();

        if (this.negativeEvent != null)
        {
            this.negativeEvent.Invoke();
        }
    }

    private void responseCancel()
    {
        closeUIAndEventListeners();

        if (this.cancelEvent != null)
        {
            this.cancelEvent.Invoke();
        }
    }

    private void closeUIAndEventListeners()
    {
        if( this.dialogUI != null )
        {
            this.dialogUI.positiveEvent -= this.positiveInputHandler;
            this.dialogUI.negativeEvent -= this.negativeInputHandler;
            this.dialogUI.cancelEvent -= this.cancelInputHandler;

            // The scale-out takes about 0.3 s and then destroys the view, which this wrapper no
            // longer references.
            this.dialogUI.tweenOutAndDestroy();

            this.dialogUI = null;
        }
    }
}
