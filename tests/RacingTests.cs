/*
 * Checks the racing AI against waypoints built as trigger boxes. Point makes one waypoint and
 * links its next, and Car places an AI car with a rigidbody at the origin, either on a ground slab
 * or in the air. Tests step frames and read the car's rigidbody, its facing and the static start
 * and finish values.
 */
using UnityEngine;
using Xunit;

// The racing AI and its waypoints (jobs 36-37).
public class RacingTests : SceneTest {
	static WayPoint Point(Vector3 at, bool isStart, WayPoint next = null) {
		// Each waypoint is a 10 by 4 by 1 trigger box, so the car drives through it.
		GameObject o = Box("WayPoint", "Untagged", at, new Vector3(10, 4, 1), true);
		var point = o.AddComponent<WayPoint>();
		point.isStart = isStart;
		point.next = next;
		return point;
	}

	// An AI car at the origin facing z, on a ground box unless it is in the air.
	static AI_Scrpt Car(bool grounded) {
		if (grounded) Box("Ground", "Untagged", -Vector3.up, new Vector3(100, 1, 100));
		GameObject car = Box("Car", "Untagged", Vector3.zero, Vector3.one);
		car.AddComponent<Rigidbody>();
		var ai = car.AddComponent<AI_Scrpt>();
		ai.wheelForce = 20;
		return ai;
	}

	[Fact]
	public void CarDrivesAtTheStartPointAdvancesOnItsTriggerAndTurnsToTheNextWhenSlow() {
		WayPoint second = Point(new Vector3(30, 0, 20), false);
		// The two points form a loop: the start at z 20 faces -z and links to second, which faces
		// +x and links back.
		second.transform.rotation = Quaternion.Euler(0, 90, 0);
		second.next = Point(new Vector3(0, 0, 20), true, second);
		second.next.transform.rotation = Quaternion.Euler(0, 180, 0);
		AI_Scrpt ai = Car(true);
		Rigidbody body = ai.rigidbody;
		bool braked = false;
		// Drives until z reaches 31 or 200 frames pass. Drag 4 on any frame counts as braking.
		for (int i = 0; i < 200 && body.position.z < 31; i++) {
			Engine.Frame(Frame);
			braked |= body.drag == 4;
		}
		Assert.True(braked);
		Assert.True(body.position.z >= 31);
		ai.FinishTime();
		// The finish time is expected to be one second less than the current time.
		Assert.Equal(Time.time - 1, AI_Scrpt.RaceFinishTime, 4);
		ai.stopCar();
		Assert.False(body.useGravity);
		// After stopCar, the car still faces +z at 140 frames and faces +x by 160.
		Engine.Run(140, Frame);
		Assert.Equal(Vector3.forward, ai.transform.forward);
		Engine.Run(20, Frame);
		Assert.Equal(Vector3.right, ai.transform.forward);
	}

	[Fact]
	public void CarOffTheGroundGetsNoWheelForce() {
		Point(new Vector3(0, 0, 20), true);
		AI_Scrpt ai = Car(false);
		Engine.Run(20, Frame);
		// With no ground box, the car is expected not to move at all in 20 frames.
		Assert.Equal(Vector3.zero, ai.transform.position);
	}

	[Theory]
	[InlineData("FL_Collider", 2, 8)]
	[InlineData("FL_Collider", -2, -10)]
	[InlineData("FR_Collider", 2, 0)]
	public void BumpFromThePlayersFrontLeftColliderPushesThePlayerCarAside(string part, float x, float push) {
		AI_Scrpt ai = Car(false);
		Point(new Vector3(0, 0, 20), true);
		var player = new GameObject("PlayerCar").AddComponent<Rigidbody>();
		player.position = new Vector3(x, 0, 0);
		player.velocity = new Vector3(0, 0, 1);
		player.isKinematic = true;
		ai.getPlayerCar(player.gameObject);
		Box(part, "Untagged", new Vector3(0, 0, 0.9f), Vector3.one).transform.parent = player.transform;
		Engine.Frame(Frame);
		// Expected player velocity: FL_Collider with the player at x 2 gives (8, 0, 6), at x -2
		// gives (-10, 0, 6), and FR_Collider leaves the starting (0, 0, 1).
		Assert.Equal(new Vector3(push, 0, push == 0 ? 1 : 6), player.velocity);
	}

	[Fact]
	public void StartPointRegistersItselfAndAimsAtTheNextWithinSixUnits() {
		WayPoint last = Point(new Vector3(0, 0, 50), false);
		last.transform.rotation = Quaternion.Euler(0, 90, 0);
		WayPoint first = Point(Vector3.zero, true, last);
		Engine.Frame(Frame);
		Assert.Same(first, WayPoint.start);
		// From 6.5 units behind the start, the target stays at the start; from 5.5 it becomes the
		// next point. CalculateTargetRotation returns the start's own rotation and
		// CalculateTargetRotation2 the next point's.
		Assert.Equal(Vector3.zero, first.CalculateTargetPosition(new Vector3(0, 0, -6.5f)));
		Assert.Equal(last.transform.position, first.CalculateTargetPosition(new Vector3(0, 0, -5.5f)));
		Assert.Equal(first.transform.rotation, first.CalculateTargetRotation(Vector3.zero));
		Assert.Equal(last.transform.rotation, first.CalculateTargetRotation2(Vector3.zero));
	}
}
