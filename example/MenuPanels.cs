using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using static Parts;

public static partial class MenuScenes
{
	/// <summary>
	/// The menu's own panels under MenuRoot/UI: the app object made once, /BaseElementsUnitsHolder, the main screen, the
	/// level list, the mission setup (difficulty, squad with its unit picker and unlock screen, boosters, play and back),
	/// the loading object that starts the level, the shop button (it opens UI/Shop, filled by ServicePanels) and the
	/// language dialog. Screens other than the main one start hidden.
	/// </summary>
	static void MenuPanels(Transform root)
	{
		// Made first, so the app object exists before the other Starts read it
		var app = Widget<CreateFromPrefabIfNoPresent>(root, "App");
		app.path = "/AppState(Clone)";
		app.creatableObject = Scenes.AppPrefab();
		GameObject bullet, claw;
		var units = Scenes.UnitsHolder(out bullet, out claw);

		var ui = Child(root, "UI").transform;
		var shop = Child(ui, "Shop");
		var shopButton = Button<HideShowButton>(ui, "ShopButton");
		shopButton.reverse = new[] { shop };
		var main = Widget<EscapeBackButtonClicker>(ui, "Main");
		main.action = EscapeBackButtonClicker.Action.QUIT;
		Button<ClickWidgetDestroyer>(main.transform, "News", "New levels are coming soon");
		var levels = Child(ui, "Levels");
		var setup = Child(ui, "Setup");
		var loading = Widget<StartSelectedLevel>(ui, "Loading", "Loading...").gameObject;
		Button<HideShowButton>(main.transform, "Play").reverse = new[] { main.gameObject, levels };

		// Level list
		Widget<UILabel>(levels.transform, "BioPoints").gameObject.AddComponent<BioPointsUpdater>();
		var list = Widget<LevelInfoListPopulator>(levels.transform, "List");
		list.levelsHolder = units.GetComponent<AllLevelsHolder>();
		list.grid = Widget<UIGrid>(list.transform, "Grid").gameObject;
		list.uiElement = Prefab("LevelEntry");
		list.uiElement.AddComponent<UIButton>();
		Fill(list.uiElement.AddComponent<LevelInfoPopulator>()).handler = list.gameObject;
		list.levelSelectionObjects = levels;
		list.nextScreen = setup;
		Back(levels.transform, levels, main.gameObject);

		// Setup: difficulty, squad, unit picker and unlock screen
		foreach (var difficulty in new[] { LevelDifficulty.CASUAL, LevelDifficulty.NORMAL, LevelDifficulty.HARDCORE })
		{
			Button<DifficultySetter>(setup.transform, "Difficulty/" + difficulty).difficultyToSet = difficulty;
		}
		var picker = Widget<AvailableUnitsPopulator>(setup.transform, "Units");
		picker.allUnits = new List<Transform>();
		picker.selectedUnits = new List<Transform>();
		picker.grid = Widget<UIGrid>(picker.transform, "Grid");
		picker.slots = Enumerable.Range(0, picker.maxUnits).Select(i => {
			var slot = Button<UnitSelectionSlot>(picker.transform, "Slot" + i);
			slot.index = i;
			Widget<UI2DSprite>(slot.transform, "Icon");
			return slot.gameObject;
		}).ToList();
		picker.uiElement = Prefab("UnitCard");
		picker.uiElement.AddComponent<UIButton>();
		Fill(picker.uiElement.AddComponent<UnitSelectionInfoPopulator>());
		Button<HideShowButton>(picker.transform, "Close").reverse = new[] { picker.gameObject };
		var research = Widget<ResearchBuyScreen>(setup.transform, "Research");
		research.shopButton = shopButton.gameObject;
		Fill(research);
		Mover(research.transform, "Buy", research.gameObject, "OnBuy");
		Mover(research.transform, "Cancel", research.gameObject, "OnCancel");
		picker.researchBuyScreen = research;
		foreach (bool vehicles in new[] { false, true })
		{
			var button = Widget<UIButton>(setup.transform, vehicles ? "Squad/Vehicles" : "Squad/Infantry").gameObject;
			var handler = button.AddComponent<UnitSelectionHandler>();
			handler.vehicles = vehicles;
			handler.populator = picker;
			handler.allUnitsHolder = units;
			var slots = button.AddComponent<SlotsPopulator>();
			slots.vehicles = vehicles;
			slots.allUnitsHolder = units;
			slots.maxUnits = vehicles ? 1 : 2;
			slots.slots = Enumerable.Range(0, slots.maxUnits).Select(i => Widget<UI2DSprite>(button.transform, "Slot" + i)).ToArray();
		}
		Button<ClickWidgetDeactivator>(setup.transform, "Squad/Hint", "Tap Infantry or Vehicles to change the squad");

		// Setup: boosters, play and back
		var prices = new[] { 500, 300, 300, 400 };
		var boosters = new[] { Consts.POWER_UP_GOOD_START, Consts.POWER_UP_ARMOR, Consts.POWER_UP_ATTACK, Consts.POWER_UP_RANK }.Select((id, i) => {
			var booster = Button<PowerUpButton>(setup.transform, "Boosters/" + id);
			booster.id = id;
			booster.value = prices[i];
			booster.shopButton = shopButton.gameObject;
			booster.selectedBackground = Child(booster.transform, "Selected");
			return booster;
		}).ToList();
		Widget<UILabel>(setup.transform, "Boosters/Points").gameObject.AddComponent<ResearchPointsLabel>();
		var play = Button<PowerUpManager>(setup.transform, "Play");
		play.buttons = boosters;
		play.gameObject.AddComponent<HideShowButton>().reverse = new[] { setup, loading };
		var back = Back(setup.transform, setup, levels);
		back.gameObject.AddComponent<PowerUpManager>().buttons = boosters;
		back.GetComponent<PowerUpManager>().revert = true;

		// Language dialog: on a first start, and from the main screen
		var dialog = Widget<LanguageScreenManager>(ui, "LanguageDialog");
		var dialogBack = Mover(dialog.transform, "Back", dialog.gameObject, "OnClose").gameObject;
		dialogBack.AddComponent<EscapeBackButtonClicker>();
		foreach (var language in new[] { "English", "Russian" })
		{
			Button<LanguageSelectionButton>(dialog.transform, language).language = language;
			Mover(dialog.transform, language, dialog.gameObject, "OnClose");
		}
		dialog.uiElements = new[] { main.gameObject };
		dialog.backButton = dialogBack;
		var first = ui.gameObject.AddComponent<FirstLanguageSelection>();
		first.dialog = dialog.gameObject;
		first.backButton = dialogBack;
		Button<HideShowButton>(main.transform, "Language").reverse = new[] { dialog.gameObject };

		foreach (var hidden in new[] { shop, levels, setup, loading, picker.gameObject, research.gameObject, dialog.gameObject })
		{
			hidden.SetActive(false);
		}

		// A clickable widget at path with a T.
		static T Button<T>(Transform parent, string path, string label = null) where T : Component
		{
			return Widget<UIButton>(parent, path, label).gameObject.AddComponent<T>();
		}

		// A button that sends eventName to target (ClickMover), as a button wired in the editor does.
		static ClickMover Mover(Transform parent, string path, GameObject target, string eventName)
		{
			var mover = Button<ClickMover>(parent, path);
			mover.target = target;
			mover.eventName = eventName;
			return mover;
		}

		// The screen's back button, also clicked by the back key: it flips the screens.
		static HideShowButton Back(Transform screen, params GameObject[] flip)
		{
			var back = Button<HideShowButton>(screen, "Back");
			back.reverse = flip;
			back.gameObject.AddComponent<EscapeBackButtonClicker>();
			return back;
		}
	}
}
