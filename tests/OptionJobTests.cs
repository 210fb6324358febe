/*
 * Drives the options page through full host sessions and checks two things: the scene dump that
 * "show" prints and the saved preferences that "prefs" prints. Each script starts with OPTIONS, so
 * the options grid is on screen before any tap. Tests that check persistence run two sessions on
 * one data path, so the second launch reads what the first one saved. The output is split on a
 * command's echoed line, such as "> tap QualityButton", to compare the scene before and after that
 * tap. restartRecording is a hook that a "#call" line runs inside the session's own copy of the
 * game.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

/// The options page's jobs played through the host.
public class OptionJobTests {
	/// <summary>
	/// Waits for the menu, opens the options tab, then waits a second so the following taps find
	/// the grid's buttons.
	/// </summary>
	private const string OPTIONS = "wait 2\ntap OptionsTab\nwait 1\n";
	/// <summary>
	/// The scene path prefix under which "show" prints the options buttons.
	/// </summary>
	private const string GRID = "MainMenu/UIRoot/Options/Scroll/Grid/";

	[Fact]
	public void theAudioTogglesSwitchEffectsAndMusicAndAllAudioFollowsTheMusicFlag() {
		string save = Session.newDataPath();
		// Both sessions share save, so the second one starts from the flags this one turned off.
		string first = Session.play(OPTIONS + "tap SfxToggle\ntap MusicToggle\nshow\nprefs\nquit\n", save);
		string second = Session.play(OPTIONS + "show\ntap AllAudioToggle\nshow\nprefs\nquit\n", save);

		Assert.Contains(GRID + "SfxToggle/Off/Text \"OFF\"", first);
		Assert.Contains(GRID + "MusicToggle/Off/Text \"OFF\"", first);
		Assert.Contains("musicEnabled = 0\nsfxEnabled = 0", first);
		// Off from the saved music flag; a tap turns both back on.
		string[] allAudio = second.Split("> tap AllAudioToggle");
		// Index 0 is the output before the tap and index 1 the output after it; the script taps
		// AllAudioToggle only once, so there are exactly two parts.
		Assert.Contains(GRID + "AllAudioToggle/Off/Text \"OFF\"", allAudio[0]);
		Assert.Contains(GRID + "AllAudioToggle/On/Text \"ON\"", allAudio[1]);
		Assert.Contains("musicEnabled = 1\nsfxEnabled = 1", allAudio[1]);
		Assert.DoesNotContain("exception:", first + second);
	}

	[Fact]
	public void theQualityButtonTogglesLowAndHighAndTheSavedLowIsAppliedAtTheNextLaunch() {
		string save = Session.newDataPath();
		string first = Session.play(OPTIONS + "show\ntap QualityButton\nshow\nprefs\nquit\n", save);
		string second = Session.play(OPTIONS + "show\ntap QualityButton\nshow\nprefs\nquit\n", save);

		// Index 0 is the first launch and index 1 the second; the first goes from high to low and
		// saves quality 0, and the second starts at that saved low and goes back to high with
		// quality 2.
		string[] before = { first.Split("> tap QualityButton")[0], second.Split("> tap QualityButton")[0] };
		string[] after = { first.Split("> tap QualityButton")[1], second.Split("> tap QualityButton")[1] };
		Assert.Contains("HighDetail/Text \"HIGH DETAIL\"", before[0]);
		Assert.Contains("LowDetail/Text \"LOW DETAIL\"", after[0]);
		Assert.Contains("quality = 0\nquality_check = 1", after[0]);
		Assert.Contains("LowDetail/Text \"LOW DETAIL\"", before[1]);
		Assert.Contains("HighDetail/Text \"HIGH DETAIL\"", after[1]);
		Assert.Contains("quality = 2\nquality_check = 1", after[1]);
		Assert.DoesNotContain("exception:", first + second);
	}

	[Fact]
	public void theFacebookCardOpensItsPageOnlyAfterConfirmingAndTheLanguageListSetsTheLanguage() {
		// The card is tapped twice: the first dialog is declined with NegativeButton and the
		// second is confirmed with PositiveButton.
		string output = Session.play(OPTIONS + "tap FacebookButton\nwait 1\nshow\ntap NegativeButton\nwait 1\n"
			+ "tap FacebookButton\nwait 1\ntap PositiveButton\nwait 1\ntap LanguageSelection\nprefs\nquit\n");

		Assert.Contains("ValvorioTwoButtonDialogUI/TweenRoot/Title \"LEAVING GAME\"", output);
		Assert.Contains("Description \"This will open DISCORUN Facebook page.\"", output);
		// Exactly one OpenURL means the declined dialog opened nothing.
		Assert.Single(Regex.Matches(output, "OpenURL"));
		// The log line must directly follow the confirming tap's echo, tying the URL to that tap.
		Assert.Contains("> tap PositiveButton\nlog: OpenURL: https://www.facebook.com/PLACEHOLDER-page", output);
		Assert.Contains("Language = Deutsch", output);
		Assert.DoesNotContain("exception:", output);
	}

	/// Starts the recording service again, as the menu does, noting what each status listener hears
	/// and what the service reads at that moment (run inside the session's copy of the game).
	private static string restartRecording(string _unused) {
		// Collects one entry per status event, in the order they fire.
		List<string> heard = new List<string>();
		// Each entry pairs the event's argument with the static status read inside the listener,
		// showing whether the service had already stored the new status when it notified.
		ValvorioEveryPlay.statusChangedEvent += (ValvorioEveryPlay.Status _status) => heard.Add(_status + "/" + ValvorioEveryPlay.status);
		// The listener is attached before initialize, so every status raised during initialization
		// is caught.
		ValvorioEveryPlay.initialize();
		return "heard: " + string.Join(", ", heard);
	}

	[Fact]
	public void theRecordingButtonsStayHiddenWithoutARecordingServiceWhoseListenersHearEachNewStatus() {
		// A null data path gives a fresh save; the class name lets "#call" find restartRecording.
		string output = Session.play(OPTIONS + "show\nprefs\n#call restartRecording\nshow\nquit\n", null, "OptionJobTests");

		// Two events in order, and in each one the stored status already equals the announced one.
		Assert.Contains("heard: Initializing/Initializing, NotAvailable/NotAvailable", output);
		Assert.Contains(GRID + "FacebookButton [button]", output);
		Assert.DoesNotContain("Recording", output);
		Assert.DoesNotContain("AllowRecording", output);
		Assert.DoesNotContain("exception:", output);
	}
}
