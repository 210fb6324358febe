/*
 * Plays the menu through the host as scripts of text commands, then asserts on the printed screens
 * and preferences. saveWith prepares a save folder holding a PlayerPrefs.txt written as
 * tab-separated lines. Session.play runs a script against that folder, and screens splits the
 * output into what each show printed. Tests that launch twice on one folder check what persists
 * between launches. playInZone starts the host as its own dotnet process with TZ set, so the daily
 * countdown runs in a chosen time zone.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// The menu jobs played through the host from the start, some on a save written before launch.
public class MenuJobTests {
	/// A save folder holding these PlayerPrefs lines ("i"/"s" kind, key, value).
	private static string saveWith(params string[] _lines) {
		string save = Session.newDataPath();
		Directory.CreateDirectory(save);
		// Every line, the last one included, ends with a newline.
		File.WriteAllText(Path.Combine(save, "PlayerPrefs.txt"), string.Join("\n", _lines) + "\n");
		return save;
	}

	private static string intPref(string _key, int _value) {
		return "i\t" + _key + "\t" + _value;
	}

	/// <summary>
	/// The value is escaped with Uri.EscapeDataString, so a tab or newline inside it cannot split
	/// the line.
	/// </summary>
	private static string textPref(string _key, string _value) {
		return "s\t" + _key + "\t" + Uri.EscapeDataString(_value);
	}

	/// <summary>
	/// Marks the intro as seen; saves without it start on the first-launch IntroView.
	/// </summary>
	private static readonly string introSeen = intPref("IntroShown", 1);

	/// What each `show` printed, in order (up to the next command).
	private static string[] screens(string _output) {
		// Splitting on the echoed show command and dropping element 0 discards everything before
		// the first show. Output with no show gives an empty array.
		string[] parts = _output.Split("> show\n")[1..];
		for (int i = 0; i < parts.Length; i++) {
			int next = parts[i].IndexOf("> ");
			// Each part is cut at the next echoed command. For example, "A\nB\n> tap X\n" becomes
			// "A\nB\n". A screen line that itself contains "> " would be cut short too.
			parts[i] = next < 0 ? parts[i] : parts[i].Substring(0, next);
		}
		return parts;
	}

	private static int daysSinceOrigin() {
		// Whole days from the fixed origin, counted on local time. Used as the value of the daily
		// seed.
		return (DateTime.Now - new DateTime(2014, 1, 1)).Days;
	}

	private static string intervalStart(int _day) {
		// The "u" format with the invariant culture gives a culture-independent text, which the
		// tests write as and compare with the "dv" pref.
		return new DateTime(2014, 1, 1).AddDays(_day).ToString("u", CultureInfo.InvariantCulture);
	}

	[Fact]
	public void aSecondLaunchRestoresTheSavedGearSkippingUnknownIds() {
		string save = saveWith(introSeen, textPref("GearInventory", "3^1^3^99;5^5;9^8^9;20"));
		// The second launch only prints prefs, to show what the first launch wrote back. In the
		// expected result, id 99 is absent and the entries are reordered.
		string first = Session.play("wait 2\nshow\ntap CostumeTab\nwait 1\nshow\nquit\n", save);
		string second = Session.play("wait 2\nprefs\nquit\n", save);

		string[] shown = screens(first);
		// Sits on the party list's first screen, with no IntroView, because introSeen was saved.
		Assert.Contains("CounterView/Costumes/Count \"2/8\"", shown[0]);
		Assert.DoesNotContain("IntroView", shown[0]);
		Assert.Contains("Customization/NextHat [button]", shown[1]);
		Assert.Contains("Customization/NextBody [button]", shown[1]);
		Assert.DoesNotContain("NextGlasses", shown[1]);
		Assert.Contains("GearInventory = 3^3^1;5^5;9^9^8;20", second);
		Assert.DoesNotContain("exception:", first + second);
	}

	[Fact]
	public void thePartyListShowsNumberedPartiesWithTheSecondLocked() {
		string output = Session.play("wait 2\nshow\nquit\n");

		Assert.Contains("PartyCard/Title \"1. INTRO\"", output);
		Assert.Contains("PartyCard/Title \"2. MOVES\"", output);
		Assert.Contains("PartyCard/LockPanel/Text \"LOCKED\"", output);
		Assert.DoesNotContain("DailyPartyCard", output);
		Assert.DoesNotContain("EARNED", output);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void aFinishedPartyShowsItsMedalAndOpensTheNextPartyAndTheDailyCard() {
		string save = saveWith(introSeen,
			textPref("Tutorial1", "Tutorial1*1*1*1*10*0|0"),
			textPref("Tutorial2", "Tutorial2*1*1*1*10*0|0"),
			textPref("Tutorial3", "Tutorial3*1*1*1*10*0|0"));
		string output = Session.play("wait 2\nshow\nquit\n", save);

		Assert.Contains("PartyGrid/DailyPartyCard/Title \"# DAILY\"", output);
		// The newline in the expected text requires the Earned line to come directly after the
		// first party's title.
		Assert.Contains("PartyCard/Title \"1. INTRO\"\n" +
			"MainMenu/UIRoot/MenuContainer/Levels/PartyScroll/PartyGrid/PartyCard/Medals/MedalFinish/Medal/Earned \"EARNED\"", output);
		Assert.DoesNotContain("MedalTime/Medal", output);
		Assert.DoesNotContain("LOCKED", output);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void openingAPartyListsItsLevelsAndALockedPartyAnswersANote() {
		// shown[0] is the note for the locked second party; shown[1] comes after dismissing it and
		// opening the first party.
		string output = Session.play("wait 2\ntap 2. MOVES\nshow\ntap OkButton\nwait 1\ntap 1. INTRO\nwait 3\nshow\nquit\n", saveWith(introSeen));

		string[] shown = screens(output);
		Assert.Contains("TweenRoot/Title \"PARTY LOCKED\"", shown[0]);
		Assert.Contains("TweenRoot/Description \"Complete previous Party to unlock.\"", shown[0]);
		Assert.Contains("LevelGrid/LevelCard/Title \"1-1   Roll On\"", shown[1]);
		Assert.Contains("LevelGrid/LevelCard/Title \"1-3   Jump and Slam\"", shown[1]);
		Assert.Contains("Header/BackButton [button]", shown[1]);
		Assert.DoesNotContain("PartyCard", shown[1]);
		// Only the text before the "1-2" card is checked, since later cards may still show LOCKED.
		Assert.DoesNotContain("LOCKED", shown[1].Substring(0, shown[1].IndexOf("1-2")));
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void pickingALevelShowsItsThreeMedalGoalsAndALockedLevelAnswersANote() {
		string output = Session.play("wait 2\ntap 1. INTRO\nwait 1\ntap 1-2   Side Step\nshow\ntap OkButton\nwait 1\n" +
			"tap 1-1   Roll On\nwait 3\nshow\nquit\n", saveWith(introSeen));

		string[] shown = screens(output);
		Assert.Contains("TweenRoot/Title \"LEVEL LOCKED\"", shown[0]);
		Assert.Contains("TweenRoot/Description \"Complete or skip previous Level to unlock.\"", shown[0]);
		Assert.Contains("LevelInfo/PlayButton [button]", shown[1]);
		Assert.Contains("LevelInfo/ChallengeView/Grid/FinishMedal/Info \"REACH\\nFINISH\"", shown[1]);
		Assert.Contains("LevelInfo/ChallengeView/Grid/CoinsMedal/Info \"COLLECT\\n8\"", shown[1]);
		Assert.Contains("LevelInfo/ChallengeView/Grid/TimeMedal/Info \"01:00:00\"", shown[1]);
		Assert.DoesNotContain("LevelCard", shown[1]);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void playingALevelHidesTheMenuAndLoadsItsTrack() {
		string output = Session.play("wait 2\ntap 1. INTRO\nwait 1\ntap 1-1   Roll On\nwait 1\ntap PlayButton\nwait 3\nshow\n" +
			"swipe up\nwait 1\nshow\nprefs\nquit\n", saveWith(introSeen));

		string[] shown = screens(output);
		Assert.DoesNotContain("MenuContainer", shown[0]);
		Assert.Contains("IngameUi/Attempt \"Roll On\"", shown[1]);
		Assert.Contains("IngameUi/Coins \"0/8\"", shown[1]);
		// prefs must list E as 5 after this play.
		Assert.Contains("E = 5", output);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void withoutEnergyPlayShowsTheOutOfEnergyNoteAndStaysOnTheInfoPage() {
		// The energy is zeroed and Time is set to now, so the out-of-energy note shows a
		// countdown. Only its "9:5" prefix is matched, because the seconds keep running.
		string save = saveWith(introSeen, intPref("E", 0), textPref("Time", DateTime.Now.Ticks.ToString()));
		string output = Session.play("wait 2\ntap 1. INTRO\nwait 1\ntap 1-1   Roll On\nwait 1\ntap PlayButton\nwait 1\nshow\n" +
			"tap OkButton\nwait 3\nshow\nquit\n", save);

		string[] shown = screens(output);
		Assert.Contains("TweenRoot/Title \"OUT OF ENERGY\"", shown[0]);
		Assert.Contains("TweenRoot/Description \"Next energy in 9:5", shown[0]);
		Assert.Contains("LevelInfo/PlayButton [button]", shown[1]);
		Assert.DoesNotContain("OUT OF ENERGY", shown[1]);
		Assert.DoesNotContain("IngameUi", output);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void theFirstLaunchPlayButtonEntersTheFirstTutorialLevelEvenWithoutEnergy() {
		// Without introSeen the first launch opens on the intro view, and its play button skips
		// the energy check.
		string save = saveWith(intPref("E", 0), textPref("Time", DateTime.Now.Ticks.ToString()));
		string output = Session.play("wait 2\nshow\ntap IntroPlayButton\nwait 3\nshow\nswipe up\nwait 1\nshow\nprefs\nquit\n", save);

		string[] shown = screens(output);
		Assert.Contains("IntroView/Title \"WELCOME\"", shown[0]);
		Assert.DoesNotContain("MenuContainer", shown[1]);
		Assert.DoesNotContain("IntroView", shown[1]);
		Assert.Contains("IngameUi/Attempt \"Roll On\"", shown[2]);
		Assert.Contains("IntroShown = 1", output);
		Assert.DoesNotContain("OUT OF ENERGY", output);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void tabsSlideBetweenPagesAndTheCurrentLevelsTabStepsBack() {
		string output = Session.play("wait 2\ntap 1. INTRO\nwait 3\ntap StoreTab\nwait 1\nshow\ntap OptionsTab\nwait 1\nshow\n" +
			"tap LevelsTab\nwait 1\nshow\ntap LevelsTab\nwait 3\nshow\ntap LevelsTab\nwait 1\nshow\nquit\n", saveWith(introSeen));

		string[] shown = screens(output);
		Assert.Contains("Store/Scroll/Grid/CoinPackCard/Value \"125\"", shown[0]);
		Assert.DoesNotContain("LevelCard", shown[0]);
		Assert.Contains("Options/Scroll/Grid/MusicToggle [button]", shown[1]);
		Assert.DoesNotContain("CoinPackCard", shown[1]);
		Assert.Contains("LevelCard/Title \"1-1   Roll On\"", shown[2]);
		Assert.Contains("Header/BackButton [button]", shown[2]);
		Assert.DoesNotContain("MusicToggle", shown[2]);
		Assert.Contains("PartyCard/Title \"1. INTRO\"", shown[3]);
		Assert.DoesNotContain("LevelCard", shown[3]);
		Assert.DoesNotContain("BackButton", shown[3]);
		// Tapping LevelsTab while already on the party list leaves the screen unchanged.
		Assert.Equal(shown[3], shown[4]);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void theBackKeyWalksBackToThePartyListThenQuitsOnConfirm() {
		string output = Session.play("wait 2\ntap 1. INTRO\nwait 1\ntap 1-1   Roll On\nwait 1\nback\nwait 3\nshow\nback\nwait 3\nshow\n" +
			"back\nwait 1\nshow\ntap PositiveButton\nshow\n", saveWith(introSeen));

		string[] shown = screens(output);
		Assert.Contains("LevelCard/Title \"1-1   Roll On\"", shown[0]);
		Assert.DoesNotContain("PlayButton", shown[0]);
		Assert.Contains("PartyCard/Title \"1. INTRO\"", shown[1]);
		Assert.DoesNotContain("QUIT GAME", shown[1]);
		Assert.Contains("TweenRoot/Title \"QUIT GAME\"", shown[2]);
		Assert.Contains("TweenRoot/Description \"Do you want to quit?\"", shown[2]);
		// The confirmed quit ends the host, so the final show prints nothing and the output ends
		// with the echoed tap.
		Assert.EndsWith("> tap PositiveButton", output.TrimEnd());
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void afterQuittingALevelFromPauseTheBackKeyReturnsToThePartyListAndALevelNeverAsksToQuit() {
		string output = Session.play("wait 2\ntap 1. INTRO\nwait 1\ntap 1-1   Roll On\nwait 1\ntap PlayButton\nwait 3\nback\nwait 1\n" +
			"swipe up\nwait 1\ntap PauseButton\nwait 1\ntap QuitButton\nwait 3\nshow\nback\nwait 3\nshow\nquit\n", saveWith(introSeen));

		string[] shown = screens(output);
		Assert.Contains("LevelCard/Title \"1-1   Roll On\"", shown[0]);
		Assert.Contains("PartyCard/Title \"1. INTRO\"", shown[1]);
		Assert.DoesNotContain("LevelCard", shown[1]);
		Assert.DoesNotContain("QUIT GAME", output);
		Assert.DoesNotContain("exception:", output);
	}

	/// The daily party opened and each daily level's info page shown.
	private const string DAILY_GOALS = "tap # DAILY\nwait 3\ntap #-1   Daily Groove\nwait 1\nshow\nback\nwait 1\ntap #-2   Daily Rush\nwait 1\nshow\nquit\n";

	/// <summary>
	/// An unlocked Moves1 record makes the daily party show on the menu.
	/// </summary>
	private static readonly string dailyPartyOpen = textPref("Moves1", "Moves1*1*0*0*0|0");

	[Fact]
	public void aRelaunchTheSameDayShowsTheSameDailyGoals() {
		string save = saveWith(introSeen, dailyPartyOpen);
		string first = Session.play(DAILY_GOALS, save);
		string second = Session.play(DAILY_GOALS, save);

		// Collects the coin goal of each of the two daily levels; the relaunch on the same day
		// must print the same two lines.
		string[] goals = Regex.Matches(first, "CoinsMedal/Info .*").Select((Match _m) => _m.Value).ToArray();
		Assert.Equal(2, goals.Length);
		Assert.Equal(goals, Regex.Matches(second, "CoinsMedal/Info .*").Select((Match _m) => _m.Value).ToArray());
	}

	/// The start command run in its own process in the time zone _zone.
	private static string playInZone(string _zone, string _commands, string _save) {
		// Runs Host.dll from the test output folder with the save folder as its argument. Both
		// paths are quoted so spaces survive.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" \"" + _save + "\"") {
			RedirectStandardInput = true, RedirectStandardOutput = true
		};
		// TZ sets the child process's local time zone wherever the runtime honours it.
		start.Environment["TZ"] = _zone;
		using (Process host = Process.Start(start)) {
			host.StandardInput.Write(_commands);
			// Closing input marks the end of the script. Output is read to the end before
			// WaitForExit, so a full pipe cannot block the child.
			host.StandardInput.Close();
			string output = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			return output;
		}
	}

	[Fact]
	public void theDailyCountdownRunsToLocalMidnightInAZoneEastOfUtc() {
		string save = saveWith(introSeen, dailyPartyOpen);
		// The first launch opens the daily party, so on the second launch the card shows a
		// countdown instead of NEW!.
		playInZone("Asia/Tokyo", "tap # DAILY\nwait 3\nquit\n", save);
		string output = playInZone("Asia/Tokyo", "show\nquit\n", save);

		DateTime now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZoneInfo.FindSystemTimeZoneById("Asia/Tokyo"));
		Match shown = Regex.Match(output, "DailyPartyCard/TimeLabel \"(\\d\\d):(\\d\\d) TO GO\"");
		Assert.True(shown.Success, output);
		TimeSpan left = now.Date.AddDays(1) - now;
		TimeSpan label = new TimeSpan(int.Parse(shown.Groups[1].Value), int.Parse(shown.Groups[2].Value), 0);
		// The label drops the seconds, and time passes between the host's run and now, so a small
		// range is allowed. For example, at 22:30:40 local, 1:29:20 is left and "01:29" differs by
		// -0.33 minutes.
		Assert.InRange((label - left).TotalMinutes, -1, 2);
	}

	[Fact]
	public void aNewDayRegeneratesTheDailyLevelsAndMarksThemNewUntilOpened() {
		int today = daysSinceOrigin();
		// The seed and interval are saved for the day before today, which forces a regeneration on
		// launch. The old Daily1 record is then expected to be deleted.
		string save = saveWith(introSeen, intPref("DailyViewed", 1),
			textPref("Moves1", "Moves1*1*0*0*0|0"),
			textPref("Daily1", "Daily1*1*2*1*30*0|1"),
			intPref("lastSeed", today - 1), textPref("dv", intervalStart(today - 1)));
		string output = Session.play("show\nprefs\ntap # DAILY\nwait 3\nshow\nprefs\nback\nwait 3\nshow\nquit\n", save);

		string[] shown = screens(output);
		Assert.Contains("DailyPartyCard/TimeLabel \"NEW!\"", shown[0]);
		Assert.Contains("DailyPartyCard/Progress \"0/2\"", shown[0]);
		// The trailing newline pins the end of the value, so, e.g., "lastSeed = 12" cannot match a
		// printed "lastSeed = 123".
		Assert.Contains("DailyViewed = 0\n", output);
		Assert.Contains("lastSeed = " + today + "\n", output);
		Assert.Contains("dv = " + intervalStart(today) + "\n", output);
		Assert.DoesNotContain("Daily1 = ", output);
		Assert.Contains("LevelCard/Title \"#-1   Daily Groove\"", shown[1]);
		Assert.Contains("LevelCard/Title \"#-2   Daily Rush\"", shown[1]);
		Assert.DoesNotContain("LOCKED", shown[1]);
		Assert.Contains("DailyViewed = 1\n", output);
		Assert.Matches(new Regex("DailyPartyCard/TimeLabel \"\\d\\d:\\d\\d TO GO\""), shown[2]);
		Assert.DoesNotContain("exception:", output);
	}
}
