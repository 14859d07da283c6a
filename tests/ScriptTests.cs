/*
 * Checks small scripts: a talking face cycling sprites, a sound played on a named animation event,
 * objects turning toward a target, an aim point following within a height band, and ship tricks
 * setting animator triggers. Each test builds components with the Scene helpers, advances time,
 * and compares sprites, facings, positions or flags.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScriptTests : Scene {
	[Fact]
	public void TalkingFaceChangesUntilStopped() {
		Talk talk = Add<Talk>("Face");
		talk.imageL = Add<Image>("Image");
		talk.talking = new[] { new Sprite(), new Sprite(), new Sprite() };
		EngineHost.Frame();
		Assert.Same(talk.talking[0], talk.imageL.sprite);
		talk.StartTalking();
		// The sprite is cleared right after StartTalking so the next change can be seen. It stays
		// null through 0.2 s and is replaced from talking by 0.3 s.
		talk.imageL.sprite = null;
		Run(0.2f);
		Assert.Null(talk.imageL.sprite);
		Run(0.1f);
		Assert.Contains(talk.imageL.sprite, talk.talking);
		// StopTalking resets the sprite to talking[0] at once, and 1.3 s with the sprite cleared
		// bring no further change.
		talk.StopTalking();
		Assert.Same(talk.talking[0], talk.imageL.sprite);
		talk.imageL.sprite = null;
		Run(1.3f);
		Assert.Null(talk.imageL.sprite);
	}

	[Fact]
	public void AnimationEventPlaysItsSound() {
		PlaySound sound = Add<PlaySound>("Door");
		sound.triggerName = "door_open";
		sound.audioSrc = Add<AudioSource>("Speaker");
		sound.audioclip = new AudioClip();
		EventTrigger trigger = Add<EventTrigger>("Trigger");
		EngineHost.Frame();
		trigger.OnEventTrigger("door_close");
		Assert.False(sound.audioSrc.isPlaying);
		trigger.OnEventTrigger("door_open");
		Assert.True(sound.audioSrc.isPlaying);
	}

	/// <summary>
	/// Gives the direction a component faces, which is its rotation applied to +z.
	/// </summary>
	private static Vector3 Facing(Component c) {
		return c.transform.rotation * Vector3.forward;
	}

	[Fact]
	public void ObjectsTurnTowardTheirTargets() {
		Transform target = Point("Target", 0f, 10f);
		LookAt look = Add<LookAt>("Looker");
		look.target = target;
		FaceCamera face = Add<FaceCamera>("Face");
		face.lookTarget = target;
		RotationLookAt turn = Add<RotationLookAt>("Turret");
		turn.target = target;
		// With the target at x 10, FaceCamera and RotationLookAt face +x within 0.5 s. LookAt
		// keeps facing +z until StartLooking.
		Run(0.5f);
		Assert.Equal(1f, Facing(look).z, 3);
		Assert.Equal(1f, Facing(face).x, 3);
		Assert.Equal(1f, Facing(turn).x, 3);

		// After StartLooking, LookAt turns only slightly in one frame, to x between 0.001 and 0.1,
		// and fully after 30 s.
		look.StartLooking();
		EngineHost.Frame();
		Assert.InRange(Facing(look).x, 0.001f, 0.1f);
		Run(30f);
		Assert.Equal(1f, Facing(look).x, 2);

		target.position = new Vector3(0f, 0f, -10f);
		// After the target moves to z -10, one frame turns FaceCamera fully to -z, while
		// RotationLookAt's facing has z of about -0.5.
		EngineHost.Frame();
		Assert.Equal(-1f, Facing(face).z, 3);
		Assert.Equal(-0.5f, Facing(turn).z, 2);
	}

	[Fact]
	public void AimPointFollowsWithinItsHeightBand() {
		Transform body = Point("Body", 0f);
		Target aim = Add<Target>("Aim", 5f);
		aim.transform.parent = body;
		aim.followPoint = Point("FollowPoint", 40f, 3f);
		// Aim is a child of Body at z 5, and its follow point is at x 3, y 50.
		aim.followPoint.position = new Vector3(3f, 50f, 40f);
		EngineHost.Frame();
		// After one frame x is only partway to 3. After 2 s, x reaches 3 while y stops at 20 and z
		// stays 5.
		Assert.InRange(aim.transform.position.x, 0.01f, 2.9f);
		Run(2f);
		Assert.Equal(3f, aim.transform.position.x, 2);
		Assert.Equal(20f, aim.transform.position.y, 2);
		Assert.Equal(5f, Z(aim));
		aim.followPoint.position = new Vector3(3f, -10f, 40f);
		Run(2f);
		// With the follow point at y -10, y settles at 1.4, so the height held is between 1.4 and
		// 20.
		Assert.Equal(1.4f, aim.transform.position.y, 2);
	}

	[Fact]
	public void ShipTricksSetTheirTriggers() {
		Animator own = Add<Animator>("Ship");
		ShipAnimator tricks = own.gameObject.AddComponent<ShipAnimator>();
		ShipAnimator rigged = Add<ShipAnimator>("RiggedShip");
		// RiggedShip has its own Animator, but anim points at Rig. The trigger lands on Rig and
		// not on the ship's own Animator, whereas a ShipAnimator without anim set uses its own
		// object's Animator.
		rigged.anim = Add<Animator>("Rig");
		Animator unused = rigged.gameObject.AddComponent<Animator>();
		EngineHost.Frame();
		tricks.RollRight();
		tricks.RollLeft();
		tricks.DartUpward();
		tricks.DartDownward();
		foreach (string trigger in new[] { "roll_right", "roll_left", "dart_upward", "dart_downward" }) {
			Assert.True(own.GetBool(trigger));
		}
		rigged.RollLeft();
		Assert.True(rigged.anim.GetBool("roll_left"));
		Assert.False(unused.GetBool("roll_left"));
	}
}
