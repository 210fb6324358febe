/*
 * Menu view for dressing the ball, cycling among three panels: gear buttons, a slot machine and
 * gear sets. UI_more advances currentState modulo three and slides panels with iTween, using the
 * argument tables built in Awake. The first show after the view was hidden resets every panel and
 * subscribes to gear changes, and to inventory initialization if that is still pending.
 * updateButtons then hides each row of arrow buttons whose category has at most one unlocked item.
 * The visible flag separates that fresh show from a repeat one; hide and OnDisable clear it.
 */
using UnityEngine;
using System.Collections;

public class BallCustomizationView : MenuView
{
    private enum ViewState
    {
        Customization,
        SlotMachine,
        GearSets
    }

    [SerializeField]
    private SlotMachine machine;
    [SerializeField]
    private GameObject ballCustomizationRoot;
    [SerializeField]
    private GameObject gearSetRoot;
    [SerializeField]
    private GearSetView gearSetView;
    [SerializeField]
    private GameObject[] faceWearButtons;
    [SerializeField]
    private GameObject[] bodyWearButtons;
    [SerializeField]
    private GameObject[] headWearButtons;
    [SerializeField]
    private Transform ballTransform;
    [SerializeField]
    private ButtonBounce bouncer;

    private ViewState currentState;
    /// <summary>
    /// iTween argument tables. The first moves the customization root to local x 2000 in half a
    /// second; the second moves it back to the local origin. Both ignore time scale.
    /// </summary>
    private Hashtable exitToRight = new Hashtable();
    private Hashtable enterFromRight = new Hashtable();
    /// <summary>
    /// Captured in Awake and restored on every show, so the ball faces the same way each time the
    /// view opens.
    /// </summary>
    private Quaternion defaultBallOrientation;
    private bool visible;
    private GearInventory inventory;


    private void Awake()
    {
        this.defaultBallOrientation = ballTransform.localRotation;
        exitToRight.Add("time", 0.5f);
        exitToRight.Add("position", new Vector3(2000, 0, 0));
        exitToRight.Add("islocal", true);
        exitToRight.Add("ignoretimescale", true);

        enterFromRight.Add("time", 0.5f);
        enterFromRight.Add("position", Vector3.zero);
        enterFromRight.Add("islocal", true);
        enterFromRight.Add("ignoretimescale", true);

        ballTransform.setLayerRecursive(LayerMask.NameToLayer("ScreenShot"));
        ModalDimmer.Initialize();
    }


    public override void hide()
    {
        // In any state other than Customization, including GearSets, the machine object is
        // deactivated instead of the customization root.
        if (currentState == ViewState.Customization)
            NGUITools.SetActive(this.ballCustomizationRoot, false);
        else
            NGUITools.SetActive(this.machine.gameObject, false);

        visible = false;
    }

    public override void show()
    {
        base.show();
        this.ballTransform.localRotation = this.defaultBallOrientation;

        // A repeat show while in SlotMachine calls UI_more, which advances to GearSets.
        if (visible)
        {
            if (currentState == ViewState.SlotMachine)
                UI_more();
        }
        else
        {
            machine.resetPosition();
            machine.hide(false);
            gearSetView.exitRight();
            inventory = GearInventory.Instance;

            currentState = ViewState.Customization;
            this.bouncer.enabled = true;
            iTween.Stop(ballCustomizationRoot);
            NGUITools.SetActive(this.ballCustomizationRoot, true);
            this.ballCustomizationRoot.transform.localPosition = Vector3.zero;
            if (!GearInventory.isInitialized)
            {
                // Removing before adding keeps a single subscription however often show runs. The
                // same pattern is used for gearChanged below.
                GearInventory.initializationCompleteEvent -= this.getInventory;
                GearInventory.initializationCompleteEvent += this.getInventory;
            }
            SlotMachineBall.gearChanged -= this.updateButtons;
            SlotMachineBall.gearChanged += this.updateButtons;
            updateButtons();
            visible = true;
        }
    }

    /// <summary>
    /// Cycles 0, 1, 2, 0: Customization, SlotMachine, GearSets, then back to Customization.
    /// </summary>
    private void advanceState()
    {
        var i = (int)currentState;
        i++;
        i %= 3;
        currentState = (ViewState)i;

    }

    private void enableButtons(GameObject[] buttons, bool state)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            NGUITools.SetActive(buttons[i], state);
        }
    }

    private void OnDisable()
    {
        visible = false;
        SlotMachineBall.gearChanged -= this.updateButtons;
    }


    void getInventory()
    {
        // Unsubscribes itself, so the handler runs once per registration.
        GearInventory.initializationCompleteEvent -= this.getInventory;
        inventory = GearInventory.Instance;
        updateButtons();
    }

    void showMachine()
    {
        machine.show();
        iTween.MoveTo(ballCustomizationRoot, exitToRight);
    }

    void showCustomization()
    {
        machine.hide(true);
        gearSetView.exitRight();

        NGUITools.SetActive(ballCustomizationRoot, true);

        // Stopping first cancels an exit tween that may still be running, so the two moves do not
        // overlap.
        iTween.Stop(ballCustomizationRoot);
        iTween.MoveTo(ballCustomizationRoot, enterFromRight);
    }

    void showGearSets()
    {
        machine.hide(true);
        gearSetView.enterFromRightSide();
    }

    void updateButtons()
    {
        // Until the inventory is ready, the buttons keep their current active state; getInventory
        // calls this again once it is.
        if (!GearInventory.isInitialized)
            return;
        // Arrows are shown only with two or more unlocked items. For example, a face count of 1
        // hides every face button.
        enableButtons(faceWearButtons, GearInventory.Instance.face.unlocked.Count > 1);
        enableButtons(bodyWearButtons, GearInventory.Instance.ball.unlocked.Count > 1);
        enableButtons(headWearButtons, GearInventory.Instance.head.unlocked.Count > 1);
    }

    #region UI_Buttons

    /// <summary>
    /// The UI_ handlers use inventory, which show or getInventory assigns.
    /// </summary>
    public void UI_nextHat()
    {
        this.inventory.head.selectNext();
    }

    public void UI_previousHat()
    {
        this.inventory.head.selectPrevious();
    }

    public void UI_more()
    {
        this.advanceState();
        switch (currentState)
        {
            case ViewState.Customization:
                this.showCustomization();
                this.bouncer.enabled = true;
                break;
            case ViewState.SlotMachine:
                this.showMachine();
                this.bouncer.enabled = false;
                break;
            case ViewState.GearSets:
                this.showGearSets();
                this.bouncer.enabled = false;
                break;
        }
    }

    public void UI_nextGlasses()
    {
        this.inventory.face.selectNext();
    }

    public void UI_previousGlasses()
    {
        this.inventory.face.selectPrevious();
    }

    public void UI_nextBody()
    {
        this.inventory.ball.selectNext();
    }

    public void UI_previousBody()
    {
        this.inventory.ball.selectPrevious();
    }
    #endregion
}
