/*
 * Runs the enemy scripts in a scene with a counter and two tagged player bodies, the second raised
 * to y = 2. Enemy builds a box tagged Enemy carrying Animation, AudioSource and a switched-off
 * EnemyFire, then adds the script under test. The tests send hitCount messages or place Bullet
 * boxes on the enemy, then check the played clips, EnemyFire's enabled state, the kill counters
 * and the removal of dead enemies. Static fields such as curHealth and is_game_over keep their
 * values between frames, so tests set them before running.
 */
using System;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest {
	public EnemyTests() {
		new GameObject("Counter").AddComponent<Counter>();
		new GameObject("PlayerBody1") { tag = "PlayerBody1" };
		new GameObject("PlayerBody2") { tag = "PlayerBody2" }.transform.position = Vector3.up * 2;
	}

	// An enemy as a wave prefab holds it: tagged box, clips, audio, its script and EnemyFire off.
	internal static MonoBehaviour Enemy(Type type, Vector3 at) {
		// The box is 1 x 2 x 1, so it spans y from -1 to 1 around its position.
		GameObject o = Box(type.Name, "Enemy", at, new Vector3(1, 2, 1));
		o.AddComponent<Animation>();
		o.AddComponent<AudioSource>();
		Fill(o.AddComponent<EnemyFire>()).enabled = false;
		return (MonoBehaviour)o.AddComponent(type);
	}

	/// <summary>
	/// The counters are static fields count1 to count5, read by name so a theory can pass the
	/// counter's number.
	/// </summary>
	static int Count(int n) { return (int)typeof(Counter).GetField("count" + n).GetValue(null); }

	[Theory]
	[InlineData(typeof(Enemy1), 1, "death", "stand_Fshot")]
	[InlineData(typeof(Enemy2), 2, "death", "stand_Fshot")]
	[InlineData(typeof(Enemy3), 3, "death", "stand_Fshot")]
	[InlineData(typeof(Enemy4), 4, "death", "stand_Fshot")]
	[InlineData(typeof(Enemy5), 5, "death", "stand_Fshot")]
	[InlineData(typeof(EnemyTest), 1, "Daying_on_belt", "Fire_standing")]
	[InlineData(typeof(EnemyTest1), 3, "MG_Die_on_back", "MG_TwoHhands_shooting_staying")]
	[InlineData(typeof(EnemyTest2), 2, "Daying_on_belt", "Fire_standing")]
	[InlineData(typeof(EnemyTest3), 3, "Daying_on_belt", "Fire_standing")]
	public void ShooterFiresOnAClearLineAndFourHitsCountOneKill(Type type, int counter, string death, string fire) {
		MonoBehaviour enemy = Enemy(type, new Vector3(0, 0, 10));
		EnemyFire gun = enemy.GetComponent<EnemyFire>();
		Engine.Run(60, Frame);
		Assert.InRange(enemy.transform.forward.z, -0.9f, 0.9f);
		Assert.True(enemy.animation.IsPlaying(fire));
		Assert.True(gun.enabled);
		// The 4 x 8 x 1 wall spans z 4.5 to 5.5 and x -2 to 2, so it blocks the straight line from
		// the enemy at z = 10 to the body at the origin.
		GameObject wall = Box("wall", "Untagged", new Vector3(0, 0, 5), new Vector3(4, 8, 1));
		Engine.Run(5, Frame);
		Assert.False(gun.enabled);
		UnityEngine.Object.Destroy(wall);
		// Five hits, one past the fourth, check that a dead enemy adds no second count.
		for (int i = 0; i < 5; i++) {
			enemy.gameObject.SendMessage("hitCount");
			Engine.Frame(Frame);
		}
		for (int n = 1; n <= 5; n++) Assert.Equal(n == counter ? 1 : 0, Count(n));
		Assert.True(enemy.animation.IsPlaying(death));
		Assert.False(gun.enabled);
		// The dead enemy stays through 190 frames and is removed within 15 more.
		Engine.Run(190, Frame);
		Assert.True(enemy);
		Engine.Run(15, Frame);
		Assert.False(enemy);
	}

	[Theory]
	[InlineData(typeof(MoveEnemy))]
	[InlineData(typeof(MoveEnemy2))]
	public void PatrolWalksBetweenP1AndP2IdlingThreeSecondsAtEach(Type type) {
		// The body is moved to z = 100, far from the patrol, so the enemy keeps patrolling and
		// does not turn on it.
		GameObject.Find("PlayerBody1").transform.position = new Vector3(0, 0, 100);
		Vector3 p1 = new Vector3(0, 0, 4), p2 = new Vector3(4, 0, 4);
		new GameObject("P1").transform.position = p1;
		new GameObject("P2").transform.position = p2;
		MonoBehaviour enemy = Enemy(type, Vector3.zero);
		Transform at = enemy.transform;
		Engine.Run(50, Frame);
		Assert.True(enemy.animation.IsPlaying("walk"));
		// The last argument is the precision in decimal places, so z must round to 2.0.
		Assert.Equal(2, at.position.z, 1);
		foreach (Vector3 stop in new[] { p1, p2 }) {
			Engine.Run(70, Frame);
			Assert.Equal(stop, at.position);
			Assert.True(enemy.animation.IsPlaying("idle"));
			Engine.Run(120, Frame);
			Assert.Equal(stop, at.position);
			Engine.Run(60, Frame);
			Assert.True(enemy.animation.IsPlaying("walk"));
		}
		// After idling at p2 the enemy walks back, so it is near the midpoint (2, 0, 4) on its way
		// to p1.
		Assert.True(Vector3.Distance(at.position, (p1 + p2) / 2) < 0.1f);
	}

	[Fact]
	public void RusherRunsAtThePlayerForThreeSecondsThenStandsAndFires() {
		MonoBehaviour enemy = Enemy(typeof(EnemyTrig), new Vector3(0, 0, 15));
		Engine.Run(50, Frame);
		Assert.True(enemy.animation.IsPlaying("Fire_Runing"));
		Assert.True(enemy.GetComponent<EnemyFire>().enabled);
		// From z = 15 the rusher reaches about 13 after 50 frames and 9 after 110 more, then holds
		// still.
		Assert.Equal(13, enemy.transform.position.z, 1);
		Engine.Run(110, Frame);
		Vector3 stand = enemy.transform.position;
		Assert.Equal(9, stand.z, 1);
		Engine.Run(50, Frame);
		Assert.Equal(stand, enemy.transform.position);
		Assert.True(enemy.animation.IsPlaying("Fire_standing"));
		Assert.True(enemy.GetComponent<EnemyFire>().enabled);
	}

	internal static EnemyFire Gunner() {
		GameObject o = new GameObject("gunner");
		o.AddComponent<AudioSource>();
		// Health is static and carries over between tests, so it is reset to 100 before each
		// count.
		player_Health2.curHealth = 100;
		return Fill(o.AddComponent<EnemyFire>());
	}

	static int Shots() { return Debug.lines.FindAll(l => l.StartsWith("player")).Count; }

	[Fact]
	public void EnemyFireShootsEveryHalfSecondAtARandomBodyAndOnlyBody1IsHurt() {
		EnemyFire fire = Gunner();
		// Forty steps of 0.125 make five seconds, one shot each half second, so ten shots; each
		// one that picks PlayerBody1 takes 5 health, and the range 1 to 9 shows both bodies were
		// chosen.
		Engine.Run(40, 0.125f);
		Assert.Equal(10, Shots());
		Assert.Equal(10, fire.audio.played.Count);
		int body1 = Debug.lines.FindAll(l => l == "PlayerBody1").Count;
		Assert.InRange(body1, 1, 9);
		Assert.Equal(100 - 5 * body1, player_Health2.curHealth);
		Assert.True(EnemyFire.bullet_Hit);
	}

	[Fact]
	public void EnemyFireIsSilentWithSoundOffAndHoldsFireOnceTheGameIsOver() {
		// With ON set to 1 the shots still come, two in eight steps of 0.125, but the audio source
		// plays nothing.
		PlayerPrefs.SetInt("ON", 1);
		EnemyFire fire = Gunner();
		Engine.Run(8, 0.125f);
		Assert.Equal(2, Shots());
		Assert.Empty(fire.audio.played);
		EnemyFire.is_game_over = true;
		float health = player_Health2.curHealth;
		Engine.Run(8, 0.125f);
		Assert.Equal(2, Shots());
		Assert.Equal(health, player_Health2.curHealth);
	}

	[Fact]
	public void BulletsTurnAShooterOutOfRangeToFireAndTheFourthKillsItOnce() {
		// At z = 30 the enemy is out of range, so its EnemyFire stays off until a bullet hits it.
		MonoBehaviour enemy = Enemy(typeof(Enemy1), new Vector3(0, 0, 30));
		Engine.Run(5, Frame);
		Assert.False(enemy.GetComponent<EnemyFire>().enabled);
		for (int i = 0; i < 5; i++) {
			GameObject bullet = Box("bullet", "Bullet", enemy.transform.position, Vector3.one * 0.1f);
			Engine.Run(2, Frame);
			Assert.False(bullet);
			// The first three bullets play the hit clip and the fourth plays death; the fifth adds
			// no second count.
			Assert.True(enemy.animation.IsPlaying(i < 3 ? "stand_Fshot" : "death"));
		}
		Assert.Equal(1, Counter.count1);
	}

	[Fact]
	public void RusherHitWhileRunningStandsAndFiresAtOnce() {
		MonoBehaviour enemy = Enemy(typeof(EnemyTrig), new Vector3(0, 0, 15));
		Engine.Run(25, Frame);
		enemy.gameObject.SendMessage("hitCount");
		Engine.Frame(Frame);
		Vector3 stand = enemy.transform.position;
		Engine.Run(25, Frame);
		Assert.Equal(stand, enemy.transform.position);
		Assert.True(enemy.animation.IsPlaying("Fire_standing"));
	}
}
