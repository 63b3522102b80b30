using UnityEngine;

using static Parts;

public static partial class MenuScenes
{
	/// <summary>The packs of research points the shop sells.</summary>
	public static readonly string[] PACKS = { AppPurchaseManager.ANDROID_SMALL_PACK, AppPurchaseManager.ANDROID_MEDIUM_PACK,
		AppPurchaseManager.ANDROID_BIG_PACK, AppPurchaseManager.ANDROID_HUGE_PACK };

	/// <summary>
	/// The service screens under MenuRoot/UI: the main screen's Settings and Statistics buttons open their hidden panels
	/// (Back closes them), its Achievements and Leaderboards buttons open the Google Play screens; the shop (opened by the
	/// menu's ShopButton) sells the packs; the resume dialog shows over the main screen when a fast save exists and
	/// starts the menu's loading screen.
	/// </summary>
	static void ServicePanels(Transform root)
	{
		var ui = Child(root, "UI").transform;
		var main = Child(ui, "Main");
		Widget<UIButton>(main.transform, "Achievements").gameObject.AddComponent<GPAchievementsOpen>();
		Widget<UIButton>(main.transform, "Leaderboards").gameObject.AddComponent<GPLeaderboardsOpen>();

		// Settings: music and effects volume (both depend on sound), mute, apply
		var settings = Panel(ui, main, "Settings");
		var music = Widget<UISlider>(settings, "Music");
		music.gameObject.AddComponent<VolumeSpeedSliderController>();
		var sfx = Widget<UISlider>(settings, "Sfx");
		sfx.gameObject.AddComponent<VolumeSfxController>();
		var mute = Widget<UIButton>(settings, "Mute").gameObject.AddComponent<SoundMute>();
		mute.mutedIcon = Child(mute.transform, "MutedIcon");
		mute.muteDependents = new[] { music.gameObject.AddComponent<UIButton>(), sfx.gameObject.AddComponent<UIButton>() };
		Widget<UIButton>(settings, "Apply").gameObject.AddComponent<ClickSettingsApplier>();

		// Shop: the points and a button per pack showing its price
		var shop = Child(ui, "Shop").transform;
		Widget<UILabel>(shop, "Points").gameObject.AddComponent<ResearchPointsLabel>();
		foreach (var sku in PACKS)
		{
			var pack = Widget<UIButton>(shop, sku).gameObject;
			pack.AddComponent<PurchaseOnClick>().SKU = sku;
			Widget<UILabel>(pack.transform, "Price").gameObject.AddComponent<PriceUpdater>().SKU = sku;
		}

		// Statistics: an entry per played level in the grid, or the label
		var statistics = Panel(ui, main, "Statistics");
		var list = statistics.gameObject.AddComponent<LevelStatisticsListPopulator>();
		list.grid = Widget<UIGrid>(statistics, "Grid");
		var none = Widget<UILabel>(statistics, "NoStatistics");
		none.text = "No statistics yet";
		list.noStatsLabel = none.gameObject;
		list.noStatsLabel.SetActive(false);
		list.listElementPrefab = Fill(Prefab("LevelStatistics").AddComponent<LevelStatisticsPopulator>()).gameObject;
		list.allLevelsHolder = GameObject.Find("/BaseElementsUnitsHolder").GetComponent<AllLevelsHolder>();

		// Resume dialog: Resume and Cancel send their choice to the manager
		var resume = Widget<SaveResumeDialogManager>(ui, "SaveResume");
		resume.saveRestoreDialog = Child(resume.transform, "Dialog");
		foreach (var choice in new[] { "Resume", "Cancel" })
		{
			var mover = Widget<UIButton>(resume.saveRestoreDialog.transform, choice).gameObject.AddComponent<ClickMover>();
			mover.target = resume.gameObject;
			mover.eventName = "On" + choice + "Selected";
		}
		resume.saveRestoreDialog.SetActive(false);
		resume.loadingScreen = Child(ui, "Loading");
		resume.otherUi = new[] { main, Child(ui, "ShopButton") };
		resume.playUi = main;
	}

	/// <summary>A hidden panel at ui/name; its button on the main screen and its Back button (or the back key) swap them.</summary>
	static Transform Panel(Transform ui, GameObject main, string name)
	{
		var panel = Child(ui, name);
		var swap = new[] { panel, main };
		Widget<UIButton>(main.transform, name).gameObject.AddComponent<HideShowButton>().reverse = swap;
		var back = Widget<UIButton>(panel.transform, "Back").gameObject;
		back.AddComponent<HideShowButton>().reverse = swap;
		back.AddComponent<EscapeBackButtonClicker>();
		panel.SetActive(false);
		return panel.transform;
	}
}
