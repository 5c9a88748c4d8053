/*
 * Drives the booted level through held keys and checks the car's behaviour: the countdown gate,
 * throttle, steering, jumps, reset, the mirror and teleport power-ups, air flips and the messages
 * that reach the car. Frames holds the named keys for n frames and then releases them, so a
 * one-frame press is followed by a bare Frames call when the release matters. Most tests start
 * from Level, which boots in crazy mode and waits out the countdown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DrivingTests : Game
{
	/// <summary>
	/// The velocity is read right after the one jump frame, so the value is the launch speed.
	/// </summary>
	static float Jump(Car car)
	{
		Frames(1, "jump");
		return car.rigidbody.velocity.y;
	}

	[Fact]
	public void NothingDrivesUntilTheCountdownEnds()
	{
		Boot("level");
		Car car = GameObject.Find("Car").GetComponent<Car>();
		// The countdown must still be running after 140 held frames and must be over 20 frames
		// later.
		Frames(140, "up");
		Assert.False(GameManager.can_start);
		Assert.Equal(0, car.transform.position.z, 2);
		Frames(20, "up");
		Assert.True(GameManager.can_start);
		Frames(50, "up");
		Assert.True(car.transform.position.z > 1);
		// Reloading the level has to set can_start back to false.
		Application.LoadLevel("level");
		Host.Frame();
		Assert.False(GameManager.can_start);
	}

	[Fact]
	public void ThrottleDrivesTheCarAndSetsTheSpeedometerSteeringTurnsItAndTheBrakeStopsIt()
	{
		Car car = Level();
		Assert.True(car.transform.position.y > 0.5f && !car.offGround);
		Frames(100, "up");
		Assert.True(car.motorSpeed > 10 && car.transform.position.z > 8);
		Assert.Equal(car.motorSpeed, GameManager.speedoRPM, 0.5f);
		Assert.True(car.audio_engine.audio.isPlaying && car.audio_engine.audio.pitch > 1.5f);
		Frames(50, "up", "right");
		Assert.True(car.transform.position.x > 1 && car.transform.eulerAngles.y > 10);
		Frames(5, "brake");
		Assert.True(car.audio_brakes.audio.isPlaying);
		Frames(60, "brake");
		Assert.True(car.rigidbody.velocity.magnitude < 1);
		Assert.False(car.audio_brakes.audio.isPlaying);
	}

	[Fact]
	public void SteeringFollowsTheSensitivityAndReturnsAtTheReturnSpeed()
	{
		Car car = Level();
		// With sensitivity 1, ten frames of left give a negative baseline, slow.
		GameManager.opt_sensitivity = 1;
		Frames(10, "left");
		float slow = car.steeringInput;
		GameManager.opt_gravity = 8;
		Frames(10);
		// Released with gravity 8, the input has returned to within 20% of slow but is still left
		// of zero.
		Assert.True(car.steeringInput > slow * 0.2f && car.steeringInput < 0);
		GameManager.opt_sensitivity = 6;
		Frames(10, "left");
		// With sensitivity 6, the same ten frames push the input past twice the baseline.
		Assert.True(car.steeringInput < slow * 2);
	}

	[Fact]
	public void JumpHasACooldownAndDoublesWithSuperJumpAndCarEight()
	{
		Car car = Level();
		// Bands: 5 to 7.5 for a plain jump, 11 to 13.5 with superjump or car 8 alone, and 17 to
		// 19.5 with both. The 100 and 250 frame waits outlast the cooldown.
		Assert.InRange(Jump(car), 5, 7.5f);
		Assert.True(GameManager.jumping);
		Frames(30);
		Assert.False(GameManager.jumping);
		Assert.True(Jump(car) < 1);
		Frames(100);
		GameManager.superjumpEnabled = true;
		Assert.InRange(Jump(car), 11, 13.5f);
		Frames(250);
		GameManager.superjumpEnabled = false;
		GameManager.car_choice = 8;
		Assert.InRange(Jump(car), 11, 13.5f);
		Frames(250);
		GameManager.superjumpEnabled = true;
		Assert.InRange(Jump(car), 17, 19.5f);
	}

	[Fact]
	public void ResetWorksOnTheGroundOrWhenSlowAndLevelsTheCar()
	{
		Car car = Level();
		car.transform.eulerAngles = new Vector3(0, 30, 20);
		Vector3 before = car.transform.position;
		Frames(1, "reset");
		// A grounded reset lifts the car 0.65 and moves it 0.5 along world z, even though the car
		// faces 30 degrees, and then keeps only its yaw.
		Assert.Equal(before.y + 0.65f, car.transform.position.y, 1);
		Assert.Equal(before.z + 0.5f, car.transform.position.z, 1);
		Assert.Equal(new Vector3(0, 30, 0), car.transform.eulerAngles);
		Frames(60);
		Jump(car);
		Frames(3);
		before = car.transform.position;
		Frames(1, "reset");
		// In the air just after a jump the reset is refused, so the height barely changes.
		Assert.True(car.transform.position.y < before.y + 0.3f);
		Float(car);
		Frames(3);
		Frames(1, "reset");
		// Held still at y 5 by Float, the reset is allowed: 5 + 0.65 gives 5.65.
		Assert.Equal(5.65f, car.transform.position.y, 1);
	}

	[Fact]
	public void MirrorNeedsItsPowerUpAndTurnsTheCarAround()
	{
		Car car = Level();
		Frames(1, "mirror");
		Frames(1);
		Assert.Equal(0, car.transform.eulerAngles.y, 1);
		GameManager.mirrorEnabled = true;
		Frames(1, "mirror");
		Assert.Equal(180, car.transform.eulerAngles.y, 1);
		Frames(1);
		Frames(1, "mirror");
		// A second press right after the first leaves the car at 180 rather than turning it back.
		Assert.Equal(180, car.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void TeleportMovesTheCarToTheLevelsSpotAndSnapsTheCamera()
	{
		Car car = Level();
		Frames(1, "teleport");
		Frames(1);
		Assert.False(GameManager.teleporting);
		GameManager.teleportEnabled = true;
		GameManager.teleports = 3;
		Frames(1, "teleport");
		Assert.Equal(2, GameManager.teleports);
		Frames(1);
		Vector3 spot = new Vector3(-22.75653f, 33.09817f, 20.30738f);
		Assert.True((car.transform.position - spot).magnitude < 0.5f);
		// The camera is expected 1.4 above and 3.5 behind the spot.
		Assert.True((GameObject.Find("camera_Main").transform.position - (spot + new Vector3(0, 1.4f, -3.5f))).magnitude < 0.5f);
		Assert.False(GameManager.teleporting || GameManager.teleportingCam);
		Assert.Contains(Host.Objects, o => o.name == "teleport_particles(Clone)");
		GameManager.env_choice = 2;
		Frames(1, "teleport");
		Frames(1);
		Assert.Equal(261.0852f, car.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void ShiftAndArrowsFlipTheCarOnlyInTheAir()
	{
		Car car = Level();
		Frames(1, "left shift", "up");
		// On the ground, shift with up gives no spin.
		Assert.True(car.rigidbody.angularVelocity.magnitude < 1);
		Float(car);
		Frames(3);
		Frames(1, "left shift", "up");
		Frames(1);
		Vector3 w = car.transform.InverseTransformDirection(car.rigidbody.angularVelocity);
		Assert.InRange(w.x, 4, 6);
		Frames(1, "left shift", "left");
		Assert.Contains(GUI.Entries, e => e.style == "flip");
		Frames(1);
		w = car.transform.InverseTransformDirection(car.rigidbody.angularVelocity);
		// Shift with left spins the car about negative local y and positive local z, and it draws
		// a flip entry.
		Assert.True(w.y < -1 && w.z > 0.5f);
	}

	[Fact]
	public void TheWheelsDoNotHitTheBodyAndATriggerReachesTheCarOnce()
	{
		Car car = Level();
		// The recorder is added after Level, so it only sees messages from the drive that follows.
		Recorder r = car.gameObject.AddComponent<Recorder>();
		Frames(100, "up");
		Assert.DoesNotContain(r.collisions, n => n.StartsWith("Wheel"));
		// Exactly one trigger entry named bonus_100p must arrive, so the trigger reaches the car
		// once even though the car carries several colliders.
		Assert.Single(r.triggers, "bonus_100p");
	}
}
