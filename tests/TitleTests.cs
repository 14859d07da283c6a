/*
 * Covers the title screen: episode buttons that start a ten-second countdown and then load their
 * episode, a button whose name matches no episode, and Escape quitting only from the title scene.
 * The constructor builds a LevelLoadSequence with its title, menu, two texts, chair text and
 * sound, then runs one frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : Scene {
	private readonly GameManager _manager;
	private readonly LevelLoadSequence _sequence;

	public TitleTests() {
		_manager = Manager();
		_sequence = Add<LevelLoadSequence>("LevelLoadSequence");
		_sequence.title = new GameObject("Title");
		_sequence.menu = new GameObject("Menu");
		_sequence.text1 = new GameObject("Text1");
		_sequence.text2 = Add<Text>("Text2");
		_sequence.textChair = Add<Text>("TextChair");
		_sequence.audioSrc = _sequence.gameObject.AddComponent<AudioSource>();
		EngineHost.Frame();
	}

	/// <summary>
	/// The button name picks the episode. Clicking switches to the loading state and hides the
	/// title and menu at once. The text counts from 9 at 1 s down to 1 at 9 s, and at 10 s the
	/// level loads in the entry state.
	/// </summary>
	[Theory]
	[InlineData("ButtonEpisode1", State.LOADGAME, 2, State.INTRO)]
	[InlineData("ButtonEpisode2", State.EP2_LOADGAME, 5, State.EP2_BAR)]
	public void EpisodeButtonCountsDownAndLoadsItsScene(string button, State loading, int level, State entry) {
		Assert.Equal(State.TITLE, _manager.currentState);
		Add<ButtonEvent>(button).OnButtonClick();
		Assert.Equal(loading, _manager.currentState);
		Assert.False(Shown("Title") || Shown("Menu"));

		Run(1f);
		Assert.Equal("starting in ...9", _sequence.text2.text);
		Assert.True(_sequence.audioSrc.isPlaying);
		Run(8f);
		Assert.Equal("starting in ...1", _sequence.text2.text);
		Assert.Equal(1, Application.loadedLevel);
		Run(1f);
		Assert.Equal(level, Application.loadedLevel);
		Assert.Equal(entry, _manager.currentState);
	}

	[Fact]
	public void ButtonMatchingNoEpisodeDoesNothing() {
		Add<ButtonEvent>("ButtonOptions").OnButtonClick();
		// Twelve seconds outlast the ten-second countdown, so unchanged state, menu and level mean
		// nothing was started.
		Run(12f);
		Assert.Equal(State.TITLE, _manager.currentState);
		Assert.True(Shown("Menu"));
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void EscapeQuitsOnlyInTheTitleScene() {
		// Escape is released first in level 2, where no quit is requested, and then in level 1,
		// where quit is requested.
		Application.LoadLevel(2);
		EngineHost.Frame();
		EngineHost.ReleaseKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.False(EngineHost.quitRequested);

		Application.LoadLevel(1);
		EngineHost.Frame();
		EngineHost.ReleaseKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.True(EngineHost.quitRequested);
	}
}
