/*
 * Opens each dialog kind of the game in-process over the booted menu scene, then checks its
 * labels, the events its buttons and the back key raise, and what is left under the dialog root
 * afterwards. The constructor boots the menu and then subscribes onLog, so errors and exceptions
 * logged during a test collect in problems; Dispose unsubscribes and resets the player loop. open
 * builds one dialog, routes its events into events, shows it and runs the loop so it appears.
 * dialog, text and back then read or drive the single child of the dialog root, and several tests
 * finish on the menu's quit prompt to prove the back key reached the menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// The dialog kinds opened in-process over the booted menu scene, as the game's callers open them.
[Collection("in-process")]
public class DialogTests : IDisposable {
	/// <summary>
	/// Names of the events the dialogs raised, in order. xUnit builds a new instance for each test
	/// case, so every case starts with an empty list.
	/// </summary>
	private readonly List<string> events = new List<string>();
	/// <summary>
	/// Texts of Error and Exception log messages; most tests end by asserting it is empty.
	/// </summary>
	private readonly List<string> problems = new List<string>();

	public DialogTests() {
		// Listens after the boot: a second boot in one process meets game statics left by the first.
		bootMenu();
		Application.logMessageReceived += onLog;
	}

	/// <summary>
	/// Unsubscribing comes first; without it this instance's onLog would keep collecting messages
	/// from later tests, because the log event is static.
	/// </summary>
	public void Dispose() {
		Application.logMessageReceived -= onLog;
		PlayerLoop.Reset();
	}

	/// <summary>
	/// Warnings and plain log messages are ignored; only the Error and Exception types count as
	/// problems.
	/// </summary>
	private void onLog(string _text, string _stack, LogType _type) {
		if (_type == LogType.Exception || _type == LogType.Error) {
			problems.Add(_text);
		}
	}

	/// Puts the menu scene in play on a fresh save (_save writes to it first), as the host does.
	internal static void bootMenu(Action _save = null) {
		// Each boot gets a new data folder, so no save from an earlier test is seen. It is set
		// before _save runs, so the callback writes into the new folder.
		Application.persistentDataPath = Session.newDataPath();
		PlayerLoop.Reset();
		_save?.Invoke();
		// Instantiate appends "(Clone)" to the copy's name; renaming it gives the scene object the
		// name "MainMenu".
		Object.Instantiate(Resources.Load<GameObject>("MainMenu")).name = "MainMenu";
		// Two seconds of loop time let the menu finish starting before the caller acts on it.
		PlayerLoop.Run(2f);
	}

	/// Opens one dialog kind with the title "Some title", recording the events it raises; returns its
	/// show call, to show the open dialog again.
	private Action open(string _kind) {
		// A kind that no case matches leaves show null, so the call to show() below throws.
		Action show = null;
		switch (_kind) {
			case "two": {
				// The show lambda captures this one dialog object, so calling the returned action
				// again shows the same instance, not a new one.
				ValvorioDialog d = new ValvorioDialog();
				d.positiveEvent += () => events.Add("positive");
				d.negativeEvent += () => events.Add("negative");
				show = () => d.show("Some title", "Message");
				break;
			}
			case "note": {
				ValvorioDialogNote d = new ValvorioDialogNote();
				d.dismissedEvent += () => events.Add("dismissed");
				show = () => d.show("Some title", "Message");
				break;
			}
			case "input": {
				ValvorioDialogInput d = new ValvorioDialogInput();
				// The input dialog's positive event carries the field text, recorded as, e.g.,
				// "positive FREE25".
				d.positiveEvent += (string _text) => events.Add("positive " + _text);
				d.negativeEvent += () => events.Add("negative");
				show = () => d.show("Some title", "Message");
				break;
			}
			case "wait": {
				ValvorioDialogWait d = new ValvorioDialogWait();
				d.cancelledEvent += () => events.Add("cancelled");
				show = () => d.show("Some title", "Message");
				break;
			}
			case "cost": {
				ValvorioCostDialog d = new ValvorioCostDialog();
				d.positiveEvent += () => events.Add("positive");
				d.negativeEvent += () => events.Add("negative");
				// The cost dialog also takes an icon sprite name, the cost text and two colours.
				show = () => d.show("Some title", "Message", "UI-Icon-Coin", "25", Color.white, Color.white);
				break;
			}
			case "three": {
				ValvorioThreeButtonDialog d = new ValvorioThreeButtonDialog();
				d.positiveEvent += () => events.Add("positive");
				d.negativeEvent += () => events.Add("negative");
				d.cancelEvent += () => events.Add("cancel");
				show = () => d.show("Some title", "Message");
				break;
			}
			case "share": {
				ValvorioShareImageDialog d = new ValvorioShareImageDialog();
				d.positiveEvent += () => events.Add("positive");
				d.negativeEvent += () => events.Add("negative");
				show = () => d.show(new Texture2D(4, 4));
				break;
			}
			case "award": {
				ValvorioAwardListDialog d = new ValvorioAwardListDialog();
				d.dismissedEvent += () => events.Add("dismissed");
				// Two items are passed, so theAwardListShowsOneRowPerItem expects exactly two grid
				// rows.
				show = () => d.show(new[] { new ValvorioAwardListDialogUI.ItemDefinition("Coins", "+25"), new ValvorioAwardListDialogUI.ItemDefinition("Hat", "NEW") });
				break;
			}
			case "complete": {
				ValvorioDialogTrackComplete d = new ValvorioDialogTrackComplete();
				d.dismissedEvent += () => events.Add("dismissed");
				show = () => d.show("Some title", "Message");
				break;
			}
		}
		show();
		PlayerLoop.Run(0.5f);
		return show;
	}

	/// <summary>
	/// Asserts that exactly one dialog is open, so a call made while two are stacked fails instead
	/// of silently picking one.
	/// </summary>
	private static Transform dialog() {
		Transform root = ValvorioDialogUIRoot.getDialogRoot();
		Assert.Equal(1, root.childCount);
		return root.GetChild(0);
	}

	/// <summary>
	/// The path is relative to the open dialog. A wrong path makes Find return null, and the test
	/// fails on GetComponent.
	/// </summary>
	private static string text(string _path) {
		return dialog().Find(_path).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// The 0.6 s run gives the back-key handling time to settle, so a second press right after this
	/// one still registers.
	/// </summary>
	private static void back() {
		Input.SimulateKeyPress(KeyCode.Escape);
		PlayerLoop.Run(0.6f);
	}

	[Theory]
	[InlineData("two", "SOME TITLE")]
	[InlineData("note", "SOME TITLE")]
	[InlineData("cost", "SOME TITLE")]
	[InlineData("three", "SOME TITLE")]
	[InlineData("complete", "SOME TITLE")]
	[InlineData("input", "Some title")]
	[InlineData("wait", "Some title")]
	public void aDialogOpensUnderTheRootWithItsTitleUpperCasedExceptInputAndWait(string _kind, string _title) {
		// Input and wait keep the title's case; every other kind shows it upper-cased, e.g. "Some
		// title" becomes "SOME TITLE".
		open(_kind);

		Assert.Equal(_title, text("TweenRoot/Title"));
		Assert.Equal("Message", text("TweenRoot/Description"));
		Assert.Empty(problems);
	}

	[Theory]
	[InlineData("two", "TweenRoot/PositiveButton", "positive")]
	[InlineData("two", "TweenRoot/NegativeButton", "negative")]
	[InlineData("two", "back", "negative")]
	[InlineData("note", "TweenRoot/OkButton", "dismissed")]
	[InlineData("note", "back", "dismissed")]
	[InlineData("input", "back", "negative")]
	[InlineData("wait", "TweenRoot/CancelButton", "cancelled")]
	[InlineData("wait", "back", "cancelled")]
	[InlineData("cost", "TweenRoot/PositiveButton", "positive")]
	[InlineData("cost", "back", "negative")]
	[InlineData("three", "TweenRoot/PositiveButton", "positive")]
	[InlineData("three", "TweenRoot/NegativeButton", "negative")]
	[InlineData("three", "TweenRoot/CancelButton", "cancel")]
	[InlineData("three", "back", "cancel")]
	[InlineData("share", "TweenRoot/PositiveButton", "positive")]
	[InlineData("share", "back", "negative")]
	[InlineData("award", "TweenRoot/OkButton", "dismissed")]
	[InlineData("award", "back", "dismissed")]
	[InlineData("complete", "TweenRoot/OkButton", "dismissed")]
	[InlineData("complete", "back", "dismissed")]
	// Shown again while open: still one close, and the back key then reaches the menu.
	[InlineData("note", "TweenRoot/OkButton", "dismissed", 2)]
	[InlineData("two", "TweenRoot/PositiveButton", "positive", 2)]
	[InlineData("input", "back", "negative", 2)]
	[InlineData("cost", "TweenRoot/NegativeButton", "negative", 2)]
	[InlineData("complete", "TweenRoot/OkButton", "dismissed", 2)]
	public void aButtonOrTheBackKeyRaisesOneEventAndClosesTheDialog(string _kind, string _press, string _event, int _shows = 1) {
		Action show = open(_kind);
		// With _shows 2 the open dialog is shown once more. The asserts below then still expect
		// one event and one close.
		for (int i = 1; i < _shows; i++) {
			show();
			PlayerLoop.Run(0.5f);
		}

		if (_press == "back") {
			back();
		} else {
			// A wrong path fails here, because Find returns null before any click is made.
			Assert.True(UICamera.Click(dialog().Find(_press).gameObject));
			PlayerLoop.Run(0.6f);
		}
		// This second back press must reach the menu and open its quit prompt. That only happens
		// if the dialog has released the back key.
		back();

		// Exactly one event: neither the extra show nor the later back press may raise another.
		Assert.Equal(new List<string> { _event }, events);
		Transform root = ValvorioDialogUIRoot.getDialogRoot();
		// The quit prompt is the only dialog left, so the dialog under test has been removed.
		Assert.Equal(1, root.childCount);
		Assert.Equal("QUIT GAME", root.GetChild(0).Find("TweenRoot/Title").GetComponent<UILabel>().text);
		Assert.Empty(problems);
	}

	[Theory]
	[InlineData("FREE25", "FREE25")]
	// An empty field whose label shows the input's placeholder text.
	[InlineData("", "Enter code")]
	public void theInputDialogPassesOnTheTypedText(string _typed, string _shown) {
		open("input");

		// The field value is set directly, and the label is set to what the field would display.
		// The event must carry the value, so an empty field gives "positive " and not the
		// placeholder "Enter code".
		dialog().Find("TweenRoot/InputField").GetComponent<UIInput>().value = _typed;
		dialog().Find("TweenRoot/InputField/Label").GetComponent<UILabel>().text = _shown;
		UICamera.Click(dialog().Find("TweenRoot/PositiveButton").gameObject);
		PlayerLoop.Run(0.5f);

		Assert.Equal(new List<string> { "positive " + _typed }, events);
		// Pressing positive closes the input dialog and leaves the root empty.
		Assert.Equal(0, ValvorioDialogUIRoot.getDialogRoot().childCount);
	}

	/// <summary>
	/// The first button of each kind must show the UI-Icon-Check sprite with its label hidden. The
	/// second button, if given, keeps its text label and has no icon.
	/// </summary>
	[Theory]
	[InlineData("two", "TweenRoot/PositiveButton", "TweenRoot/NegativeButton")]
	[InlineData("cost", "TweenRoot/PositiveButton", "TweenRoot/NegativeButton")]
	[InlineData("three", "TweenRoot/PositiveButton", "TweenRoot/NegativeButton")]
	[InlineData("note", "TweenRoot/OkButton", null)]
	public void aButtonLabelNamingAnAtlasSpriteShowsThatIcon(string _kind, string _iconButton, string _textButton) {
		open(_kind);

		Transform icon = dialog().Find(_iconButton);
		Assert.True(icon.Find("Icon").gameObject.activeSelf);
		Assert.Equal("UI-Icon-Check", icon.Find("Icon").GetComponent<UISprite>().spriteName);
		Assert.False(icon.Find("Label").gameObject.activeSelf);
		if (_textButton != null) {
			Assert.False(dialog().Find(_textButton + "/Icon").gameObject.activeSelf);
			Assert.True(dialog().Find(_textButton + "/Label").gameObject.activeSelf);
		}
	}

	[Fact]
	public void theCostDialogShowsItsCostAndHidesAnIconTheAtlasLacks() {
		new ValvorioCostDialog().show("Unlock", "Buy it?", "UI-Icon-Coin", "25", Color.white, Color.white);
		PlayerLoop.Run(0.5f);
		Assert.Equal("25", text("TweenRoot/Cost/Label"));
		Assert.True(dialog().Find("TweenRoot/Cost/Icon").gameObject.activeSelf);

		// A second cost dialog opens on top of the first. dialog() would fail with two children,
		// so it is fetched by index 1.
		new ValvorioCostDialog().show("Unlock", "Buy it?", "No-Such-Icon", "30", Color.white, Color.white);
		PlayerLoop.Run(0.5f);
		Transform second = ValvorioDialogUIRoot.getDialogRoot().GetChild(1);
		Assert.False(second.Find("TweenRoot/Cost/Icon").gameObject.activeSelf);
	}

	[Fact]
	public void theShareDialogShowsItsImageWithTheCheckAndCancelButtons() {
		Texture2D image = new Texture2D(4, 4);
		// Although "Later" is passed to the constructor, the negative button is expected to read
		// "Cancel", and the positive button shows an icon.
		new ValvorioShareImageDialog("Share", "Later").show(image);
		PlayerLoop.Run(0.5f);

		Assert.Same(image, dialog().Find("TweenRoot/Image").GetComponent<UITexture>().mainTexture);
		Assert.True(dialog().Find("TweenRoot/PositiveButton/Icon").gameObject.activeSelf);
		Assert.Equal("Cancel", text("TweenRoot/NegativeButton/Label"));
	}

	[Fact]
	public void theAwardListShowsOneRowPerItem() {
		open("award");

		Transform grid = dialog().Find("TweenRoot/Grid");
		Assert.Equal(2, grid.childCount);
		Assert.Equal("Coins", grid.GetChild(0).Find("Left").GetComponent<UILabel>().text);
		Assert.Equal("+25", grid.GetChild(0).Find("Right").GetComponent<UILabel>().text);
		Assert.Equal("OK", text("TweenRoot/OkButton/Label"));
	}

	[Fact]
	public void aNonCancellableWaitHidesItsButtonIgnoresBackAndClosesOnFinish() {
		// The false argument makes the wait non-cancellable, so its cancel button is hidden and
		// cancelledEvent is never expected.
		ValvorioDialogWait wait = new ValvorioDialogWait("CANCEL", false);
		wait.cancelledEvent += () => events.Add("cancelled");
		wait.finishedEvent += () => events.Add("finished");
		wait.show("Checking code", "Please wait");
		PlayerLoop.Run(0.5f);

		Assert.False(dialog().Find("TweenRoot/CancelButton").gameObject.activeSelf);
		// The back key passes the wait by: on the menu it opens the quit prompt over it.
		back();
		// Child 0 is still the wait, with the quit prompt stacked above it.
		Transform root = ValvorioDialogUIRoot.getDialogRoot();
		Assert.Equal("Checking code", root.GetChild(0).Find("TweenRoot/Title").GetComponent<UILabel>().text);

		// finish closes the wait. Only the quit prompt remains, so text() finds a single child.
		wait.finish();
		PlayerLoop.Run(0.5f);
		Assert.Equal(new List<string> { "finished" }, events);
		Assert.Equal("QUIT GAME", text("TweenRoot/Title"));
	}

	[Fact]
	public void aCancellableWaitThatFinishesLeavesTheBackKeyToTheMenu() {
		ValvorioDialogWait wait = new ValvorioDialogWait();
		wait.cancelledEvent += () => events.Add("cancelled");
		wait.finishedEvent += () => events.Add("finished");
		wait.show("Checking code", "Please wait");
		PlayerLoop.Run(0.5f);
		wait.finish();
		PlayerLoop.Run(0.5f);
		// The cancellable wait was already finished, so this back press opens the menu's quit
		// prompt and raises no cancelled event.
		back();

		Assert.Equal(new List<string> { "finished" }, events);
		Assert.Equal("QUIT GAME", text("TweenRoot/Title"));
	}

	[Fact]
	public void closingADialogViewTwiceIsHarmless() {
		open("two");
		ValvorioDialogUI two = dialog().GetComponent<ValvorioDialogUI>();
		// The dialog view is closed three times, by a tween and two destroys. No error may be
		// logged, and the root must end empty.
		two.tweenOutAndDestroy();
		two.destroy();
		two.destroy();
		PlayerLoop.Run(0.5f);

		Assert.Equal(0, ValvorioDialogUIRoot.getDialogRoot().childCount);
		Assert.Empty(problems);
	}
}
