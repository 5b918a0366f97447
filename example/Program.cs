// Does the engine's part for the main menu: builds the objects of MainMenuScene that MainMenuScript
// looks up, runs frames so that the menu starts, clicks PlayBTN and runs until SelectionScene loads.
using System;
using UnityEngine;

GameObject menu = new GameObject("MainMenu") { tag = "MainMenu" };
foreach (string button in new[] { "PlayBTN", "SettingsBTN", "GoogleBTN", "AchivementsBTN", "LeaderboardBTN", "FacebookBTN", "TwitterBTN", "MoreGamesBTN" }) {
	GameObject obj = new GameObject(button);
	obj.transform.parent = menu.transform;
	obj.AddComponent<MainMenuScript>();
}

Engine.Frame();
Console.WriteLine("Main menu started, sliding in from " + menu.transform.localPosition);
Engine.Run(2.5f);
Console.WriteLine("Main menu at " + menu.transform.localPosition + "; clicking PlayBTN");
GameObject.Find("PlayBTN").SendMessage("OnClick");
while (Application.loadedLevelName != "SelectionScene") Engine.Frame();
Console.WriteLine("Loaded " + Application.loadedLevelName + " after " + Time.time + " s");
