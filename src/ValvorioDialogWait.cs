/*
 * Shows a wait dialog whose message can be updated while it is open. The program closes it with
 * finish, which raises finishedEvent. If the dialog is cancellable, the cancel button or the back
 * button can also close it, and that raises cancelledEvent. The first show builds a
 * ValvorioWaitDialogUI and, only when cancellable, pushes cancelInputHandler onto BackStack and
 * hooks canceledEvent. A non-cancellable dialog instead has its button disabled. Each close path
 * pops the BackStack entry only if one was pushed, then destroys the UI and clears the reference.
 */
using System;
using UnityEngine;

public class ValvorioDialogWait
{
    private const string DEFAULT_CONFIRMATION_POSITIVE = "CANCEL";

    private string buttonLabel;

    private Action backButtonCallbackOnHold;

    private ValvorioWaitDialogUI dialogUI;
    private bool isCancellable;
    
    public event Action cancelledEvent;
    public event Action finishedEvent;

    public ValvorioDialogWait(string _positiveButton = DEFAULT_CONFIRMATION_POSITIVE, bool _isCancellable = true)
    {
        this.buttonLabel = _positiveButton;
        this.isCancellable = _isCancellable; 
    }

    public void show(string _title, string _message)
    {
        showDialog(_title, _message, this.buttonLabel, this.isCancellable);
    }

    public void setMessage(string _newMessage)
    {
        // Calls before show, or after the dialog closed, are silently ignored.
        if( this.dialogUI == null )
        {
            return;
        }

        this.dialogUI.setDescription(_newMessage);
    }

    /// <summary>
    /// Pops the back-button callback that an open cancellable dialog pushed.
    /// </summary>
    public void finish()
    {
        // Checking dialogUI keeps a second finish, or a finish after a cancel, from popping a
        // BackStack entry this dialog no longer owns.
        if( this.isCancellable && this.dialogUI != null )
        {
            BackStack.cancelCurrentCallback();
        }

        closeUIAndEventListeners();

        // This is raised even when no dialog was open, so each finish call notifies listeners.
        if (this.finishedEvent != null)
        {
            this.finishedEvent.Invoke();
        }
    }
    
    private void cancelInputHandler()
    {
        optionSelectedHandler(this.buttonLabel);
    }
    
    private void showDialog(string _title, string _message, string _buttonLabel, bool _isCancellable)
    {
        this.isCancellable = _isCancellable;
        this.buttonLabel = _buttonLabel;

        if( this.dialogUI == null )
        {
            this.dialogUI = ValvorioWaitDialogUI.create();
            this.dialogUI.setTitle( _title );
            this.dialogUI.setDescription( _message );
            this.dialogUI.setButtonLabel( _buttonLabel );

            // Pushed once per opened UI, as a cancel or finish pops one.
            if( this.isCancellable )
            {
                BackStack.addCallback(cancelInputHandler);
            }
        }

        // This runs on every show, so a repeated show keeps one subscription or disables the
        // button again.
        if( this.isCancellable )
        {
            this.dialogUI.canceledEvent -= cancelInputHandler;
            this.dialogUI.canceledEvent += cancelInputHandler;
        }
        else
        {
            this.dialogUI.disableButton();
        }
    }

    private void optionSelectedHandler (string _button)
    {
        // Only a cancellable dialog pushed a BackStack entry, so only then is one popped.
        if( this.isCancellable )
        {
            if( this.dialogUI != null )
            {
                this.dialogUI.canceledEvent -= cancelInputHandler;
            }

            BackStack.cancelCurrentCallback();
        }

        cancelWait();
    }

    private void cancelWait()
    {
        // The reference is cleared before cancelledEvent runs, so a listener can show a new wait
        // dialog.
        closeUIAndEventListeners();
        
        if (this.cancelledEvent != null)
        {
            this.cancelledEvent.Invoke();
        }
    }

    private void closeUIAndEventListeners()
    {
        if( this.dialogUI != null )
        {
            this.dialogUI.canceledEvent -= cancelInputHandler;
            this.dialogUI.destroy();

            this.dialogUI = null;
        }
    }
}
