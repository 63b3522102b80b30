using UnityEngine;

using static Parts;

/// <summary>
/// The main menu scene: level list, difficulty, squad, boosters, unlocks and language (MenuPanels), and the
/// settings, shop, statistics and resume panels (ServicePanels).
/// </summary>
public static partial class MenuScenes
{
	public const string MENU = "mainMenu";

	public static void Register()
	{
		Host.RegisterScene(MENU, Menu);
	}

	public static void Menu()
	{
		NavMesh.ClearAreas();
		var root = Root("MenuRoot");
		MenuPanels(root.transform);
		ServicePanels(root.transform);
	}
}
