using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// The options page's jobs (J31–J35) played through the host.
public class OptionJobTests {
	private const string OPTIONS = "wait 2\ntap OptionsTab\nwait 1\n";
	private const string GRID = "MainMenu/UIRoot/Options/Scroll/Grid/";

	[Fact]
	public void theAudioTogglesSwitchEffectsAndMusicAndAllAudioFollowsTheMusicFlag() {
		string save = Session.newDataPath();
		string first = Session.play(OPTIONS + "tap SfxToggle\ntap MusicToggle\nshow\nprefs\nquit\n", save);
		string second = Session.play(OPTIONS + "show\ntap AllAudioToggle\nshow\nprefs\nquit\n", save);

		Assert.Contains(GRID + "SfxToggle/Off/Text \"OFF\"", first);
		Assert.Contains(GRID + "MusicToggle/Off/Text \"OFF\"", first);
		Assert.Contains("musicEnabled = 0\nsfxEnabled = 0", first);
		// Off from the saved music flag; a tap turns both back on.
		string[] allAudio = second.Split("> tap AllAudioToggle");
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
		string output = Session.play(OPTIONS + "tap FacebookButton\nwait 1\nshow\ntap NegativeButton\nwait 1\n"
			+ "tap FacebookButton\nwait 1\ntap PositiveButton\nwait 1\ntap LanguageSelection\nprefs\nquit\n");

		Assert.Contains("ValvorioTwoButtonDialogUI/TweenRoot/Title \"LEAVING GAME\"", output);
		Assert.Contains("Description \"This will open DISCORUN Facebook page.\"", output);
		Assert.Single(Regex.Matches(output, "OpenURL"));
		Assert.Contains("> tap PositiveButton\nlog: OpenURL: https://www.facebook.com/PLACEHOLDER-page", output);
		Assert.Contains("Language = Deutsch", output);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void theRecordingButtonsStayHiddenWithoutARecordingService() {
		string output = Session.play(OPTIONS + "show\nprefs\nquit\n");

		Assert.Contains(GRID + "FacebookButton [button]", output);
		Assert.DoesNotContain("Recording", output);
		Assert.DoesNotContain("AllowRecording", output);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void theGamesDialogsCloseWithTheirButtonOrTheBackKeyAndTheQuitPromptQuits() {
		string output = Session.play("wait 2\ntap 2. MOVES\nwait 1\nshow\nback\nwait 1\nback\nwait 1\nshow\n"
			+ "tap NegativeButton\nwait 1\nback\nwait 1\ntap PositiveButton\nshow\n");

		Assert.Contains("ValvorioOneButtonDialogUI/TweenRoot/Title \"PARTY LOCKED\"", output);
		Assert.Contains("ValvorioTwoButtonDialogUI/TweenRoot/Title \"QUIT GAME\"", output);
		Assert.DoesNotContain("ValvorioOneButtonDialogUI", output.Substring(output.IndexOf("> back")));
		// The positive button quits: the host reads no more commands.
		Assert.EndsWith("> tap PositiveButton\n", output);
		Assert.DoesNotContain("exception:", output);
	}
}

/// Option rules that the host cannot show: loop volumes and the recording service status.
[Collection("in-process")]
public class OptionRuleTests : System.IDisposable {
	public OptionRuleTests() {
		DialogTests.bootMenu();
	}

	public void Dispose() {
		PlayerLoop.Reset();
	}

	private static T field<T>(object _owner, string _name) {
		System.Type type = _owner is LoopAudio ? typeof(LoopAudio) : _owner.GetType();
		return (T)type.GetField(_name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_owner);
	}

	[Fact]
	public void switchingMusicOffMutesTheMusicLoopsAndOnRestoresTheirVolumes() {
		TempAudioController audio = Object.FindObjectOfType<TempAudioController>();
		TempAudioController.disableMusic();
		Assert.Equal(0f, field<float>(field<LoopSingleAudio>(audio, "menuLoop"), "volume"));
		Assert.Equal(0f, field<float>(field<LoopAudio>(audio, "gameLoop"), "volume"));
		Assert.Equal(0f, field<AudioSource>(audio, "levelEndSource").volume);

		TempAudioController.enableMusic();
		Assert.Equal(0.5f, field<float>(field<LoopSingleAudio>(audio, "menuLoop"), "volume"));
		Assert.Equal(0.8f, field<float>(field<LoopAudio>(audio, "gameLoop"), "volume"));
		Assert.Equal(0.5f, field<AudioSource>(audio, "levelEndSource").volume);
		Assert.Equal(1, PlayerPrefs.GetInt("musicEnabled"));
	}

	[Fact]
	public void theRecordingServiceReportsNotAvailableAfterTheMenuStarts() {
		Assert.Equal(ValvorioEveryPlay.Status.NotAvailable, ValvorioEveryPlay.status);
		Assert.Equal(ValvorioEveryPlay.RecordingStatus.Unavailable, ValvorioEveryPlay.getRecordingStatus());
	}
}
