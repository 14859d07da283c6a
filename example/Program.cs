// The start: plays the engine's part for the title scene (scene 1), clicks one menu button (the
// first argument, ButtonEpisode1 by default) and prints what follows.
using System;
using UnityEngine;
using UnityEngine.UI;

string buttonName = args.Length > 0 ? args[0] : "ButtonEpisode1";
bool entered = false;
int level = 1;
GameManager.StateChangeEvent += state => {
	if (Application.loadedLevel != level) {
		level = Application.loadedLevel;
		Console.WriteLine("level " + level);
	}
	Console.WriteLine("state " + state);
	entered = state == State.INTRO || state == State.EP2_BAR;
};

// the title scene as the engine loads it
EngineHost.Reset(1);
new GameObject("GameManager").AddComponent<GameManager>();
LevelLoadSequence sequence = new GameObject("LevelLoadSequence").AddComponent<LevelLoadSequence>();
sequence.title = new GameObject("Title");
sequence.menu = new GameObject("Menu");
sequence.text1 = new GameObject("Text1");
sequence.text2 = new GameObject("Text2").AddComponent<Text>();
sequence.textChair = new GameObject("TextChair").AddComponent<Text>();
sequence.audioSrc = sequence.gameObject.AddComponent<AudioSource>();
sequence.audioCountDown = new AudioClip();
ButtonEvent button = new GameObject(buttonName).AddComponent<ButtonEvent>();
button.transform.parent = sequence.menu.transform;

EngineHost.Frame();
Console.WriteLine("click " + buttonName);
button.OnButtonClick();

string countdown = sequence.text2.text;
for (int frame = 0; frame < 20 * 60 && !entered; frame++) {
	EngineHost.Frame();
	if (sequence.text2.text != countdown) {
		countdown = sequence.text2.text;
		Console.WriteLine(countdown);
	}
}
if (!entered) {
	Console.WriteLine("no level loaded after 20 s of game time");
}
