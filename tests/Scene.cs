using UnityEngine;
using Xunit;

// The game's static events and the stand-in's objects are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene 1 and builds its objects as a scene would hold them.
/// </summary>
public abstract class Scene {
	protected Scene() {
		EngineHost.Reset(1);
	}

	protected static T Add<T>(string name, float z = 0f, string tag = "Untagged") where T : Component, new() {
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = new Vector3(0f, 0f, z);
		return go.AddComponent<T>();
	}

	protected static Transform Point(string name, float z, float x = 0f) {
		Transform t = new GameObject(name).transform;
		t.position = new Vector3(x, 0f, z);
		return t;
	}

	protected static GameManager Manager() {
		return Add<GameManager>("GameManager");
	}

	protected static Animator Fader() {
		Animator animator = Add<Animator>("Fader");
		animator.gameObject.AddComponent<ScreenFader>();
		return animator;
	}

	protected static bool White(Animator fader) {
		return fader.GetBool("isFadeWhite");
	}

	protected static float Z(Component c) {
		return c.transform.position.z;
	}

	protected static bool Shown(string name) {
		return GameObject.Find(name) != null;
	}

	protected static PlasmaBall Ball(string name, float z = 0f) {
		ParticleSystem ps = Add<ParticleSystem>(name, z);
		ps.gameObject.AddComponent<Collider>();
		ps.gameObject.AddComponent<AudioSource>();
		PlasmaBall ball = ps.gameObject.AddComponent<PlasmaBall>();
		ball.hitFx = Add<ParticleSystem>(name + "Hit", -1000f);
		return ball;
	}

	protected static void Run(float seconds) {
		EngineHost.Run(seconds);
	}
}
