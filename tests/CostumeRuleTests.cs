using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// The gear rules the costume jobs rest on: the gear save, the selection order, the hourly pick and
/// the slot machine's draw, the version lock of gear sets, and saving around the first frames; and
/// the slot machine's label flash and dimmer.
[Collection("in-process")]
public class CostumeRuleTests {
	private const string ALL_BUT_GOLD = "1^4^3^2^1;5^7^6^5;8^9^10^8;20";

	public CostumeRuleTests() {
		Application.persistentDataPath = Session.newDataPath();
		PlayerPrefs.DeleteAll();
		PlayerLoop.Reset();
		// Fresh gear assets: their unlock state lives on the loaded prefabs.
		Resources.root = Resources.root;
		// As at a launch: the gear is not loaded yet.
		typeof(GearInventory).GetProperty("isInitialized").SetValue(null, false);
	}

	/// The exceptions the game logs while _run runs.
	private static List<string> exceptionsDuring(System.Action _run) {
		List<string> logged = new List<string>();
		Application.LogCallback onLog = (_text, _stack, _type) => {
			if (_type == LogType.Exception) {
				logged.Add(_text);
			}
		};
		Application.logMessageReceived += onLog;
		try {
			_run();
		} finally {
			Application.logMessageReceived -= onLog;
		}
		return logged;
	}

	/// Starts the inventory as MainMenu does and runs the frames its loading takes.
	private static GearInventory loadInventory(string _savedGear) {
		if (_savedGear != null) {
			PlayerPrefs.SetString("GearInventory", _savedGear);
		}
		GearInventory.initialize();
		for (int i = 0; i < 6; i++) {
			PlayerLoop.Step(1f / 60f);
		}
		return GearInventory.Instance;
	}

	private static GearAsset find(GearCategory _category, string _name) {
		return _category.gear.Find(_item => _item.displayName == _name);
	}

	[Theory]
	// Current format: head;face;ball, each "selected^unlocked…", then the build number.
	[InlineData("3^3^1;6^6^5;11^11^8;20")]
	// B13: per category a 3-digit selected id, then 4-digit blocks (id + unlock digit); 0020 is locked.
	[InlineData("003003100200011;00600610051;01101110081")]
	public void aSavedGearReadsBackAndIsSavedAgainInTheCurrentFormat(string _saved) {
		GearInventory inventory = loadInventory(_saved);

		Assert.Equal("Top Hat", inventory.head.currentSelected.displayName);
		Assert.Equal(new[] { "No Hat", "Top Hat" }, inventory.head.unlocked.ConvertAll(_g => _g.displayName));
		Assert.Equal("Gold Ball", inventory.ball.currentSelected.displayName);
		inventory.save();
		Assert.Equal("3^3^1;6^6^5;11^11^8;20", PlayerPrefs.GetString("GearInventory"));
	}

	[Theory]
	// Focus lost while the categories are made (frame 1) or before the save is read back (frame 3).
	[InlineData("OnApplicationFocus", 1)]
	[InlineData("OnApplicationFocus", 3)]
	[InlineData("OnApplicationQuit", 3)]
	public void leavingTheAppWhileTheGearLoadsKeepsTheSavedGear(string _message, int _frames) {
		PlayerPrefs.SetString("GearInventory", "3^3^1;6^6^5;11^11^8;20");
		List<string> problems = exceptionsDuring(() => {
			GearInventory.initialize();
			for (int i = 0; i < _frames; i++) {
				PlayerLoop.Step(1f / 60f);
			}
			PlayerLoop.SendApplicationMessage(_message, _message == "OnApplicationFocus" ? (object)false : null);
		});
		GearInventory inventory = loadInventory(null);

		Assert.Empty(problems);
		Assert.Equal("Top Hat", inventory.head.currentSelected.displayName);
		Assert.Equal("3^3^1;6^6^5;11^11^8;20", PlayerPrefs.GetString("GearInventory"));
	}

	[Fact]
	public void theCostumeTabOpenedWhileTheGearLoadsShowsTheSavedCostumeOnceLoaded() {
		PlayerPrefs.SetString("GearInventory", "3^3^1;5^5;11^11^8;20");
		// Listens after the boot: a second boot in one process meets game statics left by the first.
		Object.Instantiate(Resources.Load<GameObject>("MainMenu")).name = "MainMenu";
		List<string> problems = exceptionsDuring(() => {
			PlayerLoop.Step(1f / 60f);
			UICamera.Click(GameObject.Find("CostumeTab"));
			PlayerLoop.Run(2f);
		});

		Assert.Empty(problems);
		Transform page = GameObject.Find("Costume/Customization").transform;
		Assert.Same(GearInventory.Instance.ball.currentSelected.material, page.Find("Ball").renderer.sharedMaterial);
		Assert.Equal("Hat-2-TopHat(Clone)", page.Find("Ball/HeadAttach").GetChild(0).name);
		// Arrows only where more than one item is unlocked: not for the one pair of glasses.
		Assert.True(page.Find("NextHat").gameObject.activeSelf);
		Assert.False(page.Find("NextGlasses").gameObject.activeSelf);
	}

	[Theory]
	[InlineData("BoltsieBody-Lava", "Lava")]
	[InlineData("Hat-5-Beanie", "Hat-5-Beanie")]
	[InlineData("Glasses-9-Star-Shaped", "Glasses-9-Star-S")]
	public void gearWithoutADisplayNameIsNamedAfterItsPrefab(string _prefab, string _shown) {
		Assert.Equal(_shown, new GameObject(_prefab).AddComponent<GearAsset>().getSafeDisplayName());
	}

	[Theory]
	[InlineData("No Hat", true, "Top Hat")]
	[InlineData("Top Hat", true, "No Hat")]
	[InlineData("No Hat", false, "Top Hat")]
	// A selection that is not unlocked: next starts at the first, previous at the last.
	[InlineData("Crown", true, "No Hat")]
	[InlineData("Crown", false, "Top Hat")]
	public void theArrowsStepThroughUnlockedGearAndWrapAround(string _selected, bool _next, string _expected) {
		GearCategory head = loadInventory("1^3^1;5^5;8^8;20").head;
		head.setAsSelected(find(head, _selected));

		if (_next) {
			head.selectNext();
		} else {
			head.selectPrevious();
		}
		Assert.Equal(_expected, head.currentSelected.displayName);
	}

	[Fact]
	public void theHourlyPickIsTheSameAtEveryLaunch() {
		loadInventory(null);
		GetRandomGear.Initialize();
		List<GearAsset>[] first = { GetRandomGear.randomHeadList, GetRandomGear.randomFaceList, GetRandomGear.randomBallList };
		GearAsset head = GetRandomGear.getRandomHeadWear();

		UnityEngine.Random.seed = 12345;
		UnityEngine.Random.Range(0, 100);
		GetRandomGear.Initialize();

		Assert.Equal(first[0], GetRandomGear.randomHeadList);
		Assert.Equal(first[1], GetRandomGear.randomFaceList);
		Assert.Equal(first[2], GetRandomGear.randomBallList);
		Assert.Same(head, GetRandomGear.getRandomHeadWear());
	}

	[Fact]
	public void theSlotMachineDrawsOnlyLockedGearAndNothingOnceAllIsWon() {
		GearInventory inventory = loadInventory(ALL_BUT_GOLD);
		GetRandomGear.Initialize();

		for (int i = 0; i < 30; i++) {
			Assert.Equal("Gold Ball", GetRandomGear.getRandom().displayName);
		}
		Assert.Null(GetRandomGear.getRandomLockedHeadWear());
		inventory.Unlock(find(inventory.ball, "Gold Ball"));
		Assert.Null(GetRandomGear.getRandom());
		Assert.Equal(0, inventory.getItemsLeft());
	}

	[Theory]
	// Party Set has no lock, Winter Set is locked after 1.1, Volcano Set after 1.2 (this build is 1.2.20).
	[InlineData("", "Party Set|Volcano Set")]
	// A set bought before its lock stays listed.
	[InlineData("2", "Party Set|Winter Set|Volcano Set")]
	public void onlyBoughtSetsAndSetsNotLockedForThisVersionAreListed(string _savedSets, string _listed) {
		PlayerPrefs.SetString("GearSets", _savedSets);
		GearSetGroup sets = loadInventory(null).sets;

		Assert.Equal(_listed, string.Join("|", sets.availableSets.ConvertAll(_s => _s.displayName)));
		Assert.Equal("Party Set", sets.currentViewed.displayName);
	}

	[Fact]
	public void winningTheLastLockedItemPutsTheSlotMachineOutOfOrder() {
		string save = CostumeJobTests.saveWith("s\tGearInventory\t" + ALL_BUT_GOLD, "i\tStars\t5");
		string output = Session.play("wait 2\ntap CostumeTab\nwait 1\ntap MoreButton\nwait 1\ntap Box3\nwait 4\nshow\n"
			+ "tap Box3\nwait 2\nshow\nquit\n", save);

		string[] parts = output.Split("> tap Box3");
		Assert.Contains("SlotMachine/PriceLabel \"Gold Ball\"", parts[1]);
		Assert.Contains("SlotMachine/OutOfOrder \"OUT OF ORDER\\nEvery item is won!\"", parts[2]);
		Assert.DoesNotContain("SlotMachine/Items/Box", parts[2]);
		Assert.Contains("Costumes/Count \"8/8\"", parts[2]);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void aLabelFlashShownAgainWhileRunningHidesBackToTheLabelsOwnColour() {
		UILabel label = new GameObject("TopLabel").AddComponent<UILabel>();
		label.color = Color.green;
		TextGradientFlash flash = label.gameObject.AddComponent<TextGradientFlash>();
		flash.flash = new Gradient { colorKeys = new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(Color.blue, 1f) } };

		flash.show(false);
		PlayerLoop.Run(0.25f);
		flash.show(false);
		PlayerLoop.Run(0.25f);
		flash.hide();

		Assert.Equal(Color.green, label.color);
	}

	[Fact]
	public void theDimmerShownInTheFrameItIsLoadedStaysShown() {
		ModalDimmer.Initialize();
		ModalDimmer.Show(200, false);
		PlayerLoop.Run(0.1f);

		Assert.True(ModalDimmer.Instance.gameObject.activeSelf);
	}
}
