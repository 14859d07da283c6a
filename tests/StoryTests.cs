/*
 * Follows the order of GameManager states and the level loaded for each, across both episodes, and
 * checks that one GameManager survives scene loads. The constructor creates the manager and runs a
 * frame before each test, and Expect checks state and level together.
 */
using UnityEngine;
using Xunit;

public class StoryTests : Scene {
	private readonly GameManager _manager;

	public StoryTests() {
		_manager = Manager();
		EngineHost.Frame();
	}

	private void Expect(State state, int level) {
		Assert.Equal(state, _manager.currentState);
		Assert.Equal(level, Application.loadedLevel);
	}

	[Fact]
	public void EpisodeOneStatesFollowAndScenesLoad() {
		// WARPGATE becomes STARTASTEROIDS between 14.9 and 15.1 s. ARRIVEDSTATION loads level 3 as
		// HANGER between 0.9 and 1.1 s. HANGERDONE and END take one frame each.
		_manager.StateTransition(State.WARPGATE);
		Run(14.9f);
		Expect(State.WARPGATE, 1);
		Run(0.2f);
		Expect(State.STARTASTEROIDS, 1);

		_manager.StateTransition(State.WARPHOME);
		Run(15.1f);
		Expect(State.INTROHOME, 1);

		_manager.StateTransition(State.ARRIVEDSTATION);
		Run(0.9f);
		Expect(State.ARRIVEDSTATION, 1);
		Run(0.2f);
		Expect(State.HANGER, 3);

		_manager.StateTransition(State.HANGERDONE);
		EngineHost.Frame();
		Expect(State.ENDSEQUENCE, 4);

		_manager.StateTransition(State.END);
		EngineHost.Frame();
		Expect(State.TITLE, 1);
	}

	[Fact]
	public void EpisodeTwoScenesLoadAfterTheirDelays() {
		// The corridor loads as level 6 between 1.9 and 2.1 s, and the escape loads as level 7
		// between 2.9 and 3.1 s.
		_manager.StateTransition(State.EP2_LOAD_CORRIDOOR);
		Run(1.9f);
		Expect(State.EP2_LOAD_CORRIDOOR, 1);
		Run(0.2f);
		Expect(State.EP2_CORRIDOOR, 6);

		_manager.StateTransition(State.EP2_LOAD_ESCAPE);
		Run(2.9f);
		Expect(State.EP2_LOAD_ESCAPE, 6);
		Run(0.2f);
		Expect(State.EP2_THE_ESCAPE, 7);

		// Level 8 returns to TITLE in level 1 between 5.9 and 6.1 s after loading.
		Application.LoadLevel(8);
		Run(5.9f);
		Expect(State.EP2_THE_ESCAPE, 8);
		Run(0.2f);
		Expect(State.TITLE, 1);
	}

	[Fact]
	public void OneGameManagerSurvivesSceneLoads() {
		// Each load adds a second GameManager, yet the first remains GameManager.instance and the
		// added one is no longer shown.
		EngineHost.buildLevel = level => Add<GameManager>("SceneGameManager");
		Application.LoadLevel(1);
		Run(1f);
		Assert.Same(_manager, GameManager.instance);
		Assert.True(Shown("GameManager"));
		Assert.False(Shown("SceneGameManager"));
	}
}
