/*
 * Builds small scenes in code, steps Engine.Frame, and asserts on health, spawned clones, playing
 * clips, timers and dialogues. Each frame is 0.02 s, so frame counts stand for times: 150 frames
 * are 3 s, and each deadline is bracketed by one check a few frames before it and one a few frames
 * after. Helpers build a bullet, an enemy car, the player with its HitCheck trigger, and a
 * patrolling robot. Spawned counts the clones of a prefab through Awake, which runs as Instantiate
 * adds each component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
	// Counts the objects made from a prefab that carries it.
	class Spawned : MonoBehaviour
	{
		/// <summary>
		/// The count is static, so tests zero it after adding Spawned to the prefab, because that
		/// AddComponent already runs Awake once.
		/// </summary>
		public static int count;
		void Awake () => count++;
	}

	[Theory]
	[InlineData (typeof (Controlshorizontal))]
	[InlineData (typeof (Controlsvertical))]
	public void SteeringMovesATenthAFrameWhileHeldAndResetsOnRelease (Type controls)
	{
		// AddComponent is generic, so reflection closes it over the Type under test. SteeringEular
		// is read through reflection as a static field.
		object steering = typeof (GameObject).GetMethod ("AddComponent").MakeGenericMethod (controls).Invoke (Make ("Steering"), null);
		Func<float> value = () => (float)controls.GetField ("SteeringEular").GetValue (null);
		controls.GetMethod ("OnBtnRightPress").Invoke (steering, null);
		Engine.Frame (3);
		Assert.Equal (0.3f, value (), 3);
		controls.GetMethod ("OnBtnRightRelease").Invoke (steering, null);
		Assert.Equal (0, value ());
		Input.PressKey (KeyCode.LeftArrow);
		Engine.Frame (4);
		Assert.Equal (-0.3f, value (), 3);
		// Twenty more frames at 0.1 each would reach -2.3 without a limit, so the assert pins the
		// value at -1.
		Engine.Frame (20);
		Assert.Equal (-1f, value (), 3);
		Input.ReleaseKey (KeyCode.LeftArrow);
		Engine.Frame ();
		Assert.Equal (0, value ());
	}

	static BulletScript Bullet (Vector3 position, Vector3 heading)
	{
		// Speed 100 moves the bullet 2 units a frame along its heading. The two damages differ, 3
		// and 20, so each case shows which one was applied.
		GameObject bullet = Make ("Bullet", position, radius: 0.1f);
		bullet.transform.rotation = Quaternion.LookRotation (heading);
		bullet.AddComponent<Rigidbody> ().velocity = heading * 100;
		BulletScript script = bullet.AddComponent<BulletScript> ();
		script.hitExplosionPrefab = Engine.MakePrefab (Make ("Explosion"));
		script.palyerDamage = 3;
		script.enemyDamage = 20;
		return script;
	}

	[Theory]
	[InlineData ("Player", HealthManager.BehaviourAction.player, 97f)]
	[InlineData ("EnemyRobot", HealthManager.BehaviourAction.enemy, 80f)]
	public void BulletDamagesWhatItMeetsExplodesAndIsGone (string tag, HealthManager.BehaviourAction behaviour, float health)
	{
		// Centres within 1.1 units touch. The bullet is at z = 2, 4, 6, 8, 10 on frames 1 to 5, so
		// contact comes on frame 5. The expected 97 and 80 are 100 less 3 and less 20.
		HealthManager target = Health (Make ("Target", new Vector3 (0, 0, 10), tag, 1), behaviour);
		BulletScript bullet = Bullet (Vector3.zero, Vector3.forward);
		Engine.Frame (10);
		Assert.Equal (health, target.currentHealth);
		Assert.NotNull (GameObject.Find ("Explosion(Clone)"));
		Assert.False (bullet.gameObject);
	}

	[Theory]
	[InlineData (5, 3f)]
	[InlineData (6, 6f)]
	[InlineData (11, 8f)]
	[InlineData (16, 10f)]
	[InlineData (20, 10f)]
	[InlineData (21, 3f)]
	public void PlayerDamageFollowsTheChosenLevel (int level, float damage)
	{
		// The cases sit on boundaries: 5 and 21 keep the helper's 3, 6 gives 6, 11 gives 8, and 16
		// and 20 give 10. One frame is enough for the bullet's Start to run.
		LevelSelection.LevelSelect = level;
		BulletScript bullet = Bullet (Vector3.zero, Vector3.forward);
		Engine.Frame ();
		Assert.Equal (damage, bullet.palyerDamage);
	}

	[Fact]
	public void BulletThatMeetsNothingIsGoneFiveSecondsAfterItStarts ()
	{
		BulletScript bullet = Bullet (Vector3.zero, Vector3.forward);
		// 245 frames are 4.9 s and 255 frames are 5.1 s, bracketing the five-second lifetime.
		// Along +z the bullet meets no collider.
		Engine.Frame (245);
		Assert.True (bullet.gameObject);
		Engine.Frame (10);
		Assert.False (bullet.gameObject);
	}

	static CarDestruction EnemyCar (Vector3 position)
	{
		GameObject car = Make ("Car", position, "EnemyCar", 1);
		car.AddComponent<Rigidbody> ();
		CarDestruction wreck = car.AddComponent<CarDestruction> ();
		wreck.Fire = Engine.MakePrefab (Make ("Fire"));
		wreck.Explosion = Engine.MakePrefab (Make ("Blast"));
		return wreck;
	}

	[Fact]
	public void BulletsWreckAnEnemyCarOnce ()
	{
		EnemyCar (new Vector3 (0, 0, 10)).Fire.AddComponent<Spawned> ();
		Spawned.count = 0;
		Bullet (Vector3.zero, Vector3.forward);
		// The second bullet trails by 4 units and reaches the car at z = 10 on frame 7, two frames
		// after the first, yet only one Fire clone may appear.
		Bullet (new Vector3 (0, 0, -4), Vector3.forward);
		Engine.Frame (10);
		Assert.Equal (1, Spawned.count);
	}

	[Fact]
	public void WreckedCarIsPushedBurnsExplodesAfterThreeSecondsAndGoesFiveSecondsLater ()
	{
		CarDestruction car = EnemyCar (Vector3.zero);
		car.gameObject.AddComponent<NavMeshAgent> ();
		car.gameObject.AddComponent<NavMeshMovement> ().points = Make ("Points").transform;
		Make ("Point", new Vector3 (0, 0, 50)).transform.parent = car.GetComponent<NavMeshMovement> ().points;
		Engine.Frame ();
		GameObject bullet = Make ("Bullet");
		bullet.transform.rotation = Quaternion.LookRotation (new Vector3 (1, 0, 0));
		// This is CarDestruction's own Destroy, given a bullet that faces +x. The expected
		// velocity.x of 20 means the car is pushed along the bullet's heading.
		car.Destroy (bullet);
		Assert.Equal (20, car.GetComponent<Rigidbody> ().velocity.x, 3);
		Assert.False (car.GetComponent<NavMeshAgent> ().enabled || car.GetComponent<NavMeshMovement> ().enabled);
		Assert.Equal ("Fire(Clone)", car.transform.GetChild (0).gameObject.name);
		// After the wreck, 2.9 s leave only the fire child and 3.1 s add the blast. Another 240
		// and then 10 frames put the car just before and just after 8 s, which is 3 s plus 5 s.
		Engine.Frame (145);
		Assert.Equal (1, car.transform.childCount);
		Engine.Frame (10);
		Assert.Equal ("Blast(Clone)", car.transform.GetChild (1).gameObject.name);
		Engine.Frame (240);
		Assert.True (car.gameObject);
		Engine.Frame (10);
		Assert.False (car.gameObject);
	}

	// The player at the origin, its HitCheck trigger in front of it.
	static HealthManager Player ()
	{
		// With the player (radius 1) at the origin and the trigger (radius 1) at z = 2, a car of
		// radius 1 touches the body within 2 units of z = 0 and the HitCheck within 2 units of z =
		// 2.
		GameObject player = Make ("Player", Vector3.zero, "Player", 1);
		DamageHandler ram = player.AddComponent<DamageHandler> ();
		ram.behaviour = DamageHandler.BehaviourAction.player;
		ram.applyDamage = 10;
		GameObject hitCheck = Make ("HitCheck", new Vector3 (0, 0, 2), radius: 1);
		hitCheck.GetComponent<SphereCollider> ().isTrigger = true;
		hitCheck.AddComponent<HitCheck> ();
		hitCheck.transform.parent = player.transform;
		player.AddComponent<Animator> ();
		return Health (player, HealthManager.BehaviourAction.player);
	}

	[Theory]
	[InlineData (-6f, 1f, 85f, 100f)]
	[InlineData (6f, -1f, 100f, 90f)]
	public void RammingDamagesThePlayerUnlessItsHitCheckTouchesTheCar (float from, float heading, float playerHealth, float carHealth)
	{
		// A heading of ±1 at speed 50 moves the car 1 unit a frame. From z = -6 it touches the
		// body at z = -2 on frame 4 and ends 3 units short of the HitCheck, so the car's 15 lands
		// (85). From z = 6 it reaches the HitCheck at z = 4 on frame 2, before the body, so the
		// player's 10 lands on the car (90).
		HealthManager player = Player ();
		GameObject car = EnemyCar (new Vector3 (0, 0, from)).gameObject;
		HealthManager carHealthManager = Health (car, HealthManager.BehaviourAction.enemy);
		DamageHandler ram = car.AddComponent<DamageHandler> ();
		ram.behaviour = DamageHandler.BehaviourAction.enemy;
		ram.applyDamage = 15;
		car.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, heading * 50);
		Engine.Frame (5);
		Assert.Equal (playerHealth, player.currentHealth);
		Assert.Equal (carHealth, carHealthManager.currentHealth);
	}

	[Theory]
	[InlineData (0f, 1f, false)]
	[InlineData (20f, 0.6f, false)]
	[InlineData (25f, 0.5f, true)]
	public void HealthBarFollowsHealthAndSmokesBelowThirty (float damage, float fill, bool smoke)
	{
		// With maxHealth 50, 20 damage gives 30/50 = 0.6 and 25 gives 0.5. Smoke is expected only
		// in the last case, so health of exactly 30 does not count as below thirty.
		HealthManager health = Health (Make ("Enemy"), HealthManager.BehaviourAction.enemy);
		health.maxHealth = 50;
		health.healthProgress = Make ("Bar").AddComponent<Image> ();
		health.smokeParticles = Make ("Smoke").AddComponent<ParticleSystem> ();
		Engine.Frame ();
		health.gameObject.SendMessage ("ApplyDamage", damage);
		Engine.Frame ();
		Assert.Equal (fill, health.healthProgress.fillAmount, 3);
		Assert.Equal (smoke, health.smokeParticles.gameObject.activeSelf);
	}

	// An enemy robot facing +z, patrolling toward (0, 0, -10), with a gun in front of it.
	static EnemyAI Robot (GameObject bulletPrefab)
	{
		GameObject robot = Make ("Robot", Vector3.zero, "EnemyRobot", 1);
		Animation animation = robot.AddComponent<Animation> ();
		foreach (string clip in new[] { "idle", "walk", "shoot", "death" })
			animation.AddClip (clip, 1);
		robot.AddComponent<NavMeshAgent> ();
		robot.AddComponent<NavMeshMovement> ().points = Make ("Points").transform;
		Make ("Point", new Vector3 (0, 0, -10)).transform.parent = robot.GetComponent<NavMeshMovement> ().points;
		EnemyAI ai = robot.AddComponent<EnemyAI> ();
		ai.bulletPrefab = bulletPrefab;
		ai.bulletSpawn = Make ("Gun", new Vector3 (0, 0, 1.5f)).transform;
		ai.bulletSpawn.parent = robot.transform;
		Health (robot, HealthManager.BehaviourAction.enemy);
		robot.AddComponent<bl_MiniMapItem> ();
		return ai;
	}

	[Fact]
	public void EnemyDeathCountsAKillPaysOnceAndLeavesAWreck ()
	{
		Player ().transform.position = new Vector3 (0, 0, 100);
		EnemyAI robot = Robot (null);
		robot.GetComponent<HealthManager> ().wreckedPrefab = Engine.MakePrefab (Make ("Wreck"));
		robot.GetComponent<HealthManager> ().wreckedPrefab.AddComponent<Rigidbody> ();
		Engine.Frame ();
		robot.gameObject.SendMessage ("ApplyDamage", 150f);
		Engine.Frame (3);
		Assert.Equal (1, GamePlay.targetCount);
		Assert.Equal (10, PlayerPrefs.GetInt ("CashPref"));
		Assert.Equal ("death", robot.GetComponent<Animation> ().playing);
		Assert.False (robot.GetComponent<bl_MiniMapItem> ());
		Assert.False (robot.gameObject);
		Assert.True (GameObject.Find ("Wreck(Clone)").GetComponent<Rigidbody> ().velocity.z > 0);
	}

	[Fact]
	public void EnemyPatrolsFarOffTurnsToThePlayerInSightAndFiresInRangeWhileThePlayerLives ()
	{
		HealthManager player = Player ();
		player.transform.position = new Vector3 (0, 0, 100);
		GameObject bullet = Engine.MakePrefab (Make ("Bullet"));
		bullet.AddComponent<Rigidbody> ();
		bullet.AddComponent<Spawned> ();
		Spawned.count = 0;
		EnemyAI robot = Robot (bullet);
		// The robot moves at most 0.07 units a frame, so reaching z < -0.5 needs at least 8
		// walking frames out of the 10.
		Engine.Frame (10);
		Assert.True (robot.GetComponent<NavMeshMovement> ().enabled && robot.GetComponent<NavMeshAgent> ().enabled);
		Assert.Equal ("walk", robot.GetComponent<Animation> ().playing);
		Assert.True (robot.transform.position.z < -0.5f);
		// At 15 units to the side, the robot is expected to stop, idle and turn toward +x without
		// firing. At 5 units it fires two bullets in 60 frames (1.2 s). Once playerDead is set
		// directly, 100 more frames add no bullets.
		player.transform.position = robot.transform.position + new Vector3 (15, 0, 0);
		Engine.Frame (50);
		Assert.False (robot.GetComponent<NavMeshMovement> ().enabled);
		Assert.Equal ("idle", robot.GetComponent<Animation> ().playing);
		Assert.True (robot.transform.forward.x > 0.9f);
		Assert.Equal (0, Spawned.count);
		player.transform.position = robot.transform.position + new Vector3 (5, 0, 0);
		Engine.Frame (60);
		Assert.Equal ("shoot", robot.GetComponent<Animation> ().playing);
		Assert.Equal (2, Spawned.count);
		HealthManager.playerDead = true;
		Engine.Frame (100);
		Assert.Equal (2, Spawned.count);
	}

	[Fact]
	public void EnemyChasesAPlayerBetweenAttackAndChaseRange ()
	{
		HealthManager player = Player ();
		// At (9, 0, 0) the player lies between the attack and chase ranges. Ten frames allow the
		// robot at most 0.7 units of travel, and x must pass 0.5, so it must head mostly toward
		// the player.
		player.transform.position = new Vector3 (9, 0, 0);
		EnemyAI robot = Robot (null);
		Engine.Frame (10);
		Assert.Equal ("walk", robot.GetComponent<Animation> ().playing);
		Assert.True (robot.transform.position.x > 0.5f);
	}

	[Fact]
	public void WaypointMoverVisitsThePointsInOrderThenIdlesAndFinishesTheLevel ()
	{
		GameObject mover = Make ("Mover");
		mover.AddComponent<Animation> ();
		MoveTowards move = mover.AddComponent<MoveTowards> ();
		move.isMove = true;
		move.MovingPoints = Make ("Points").transform;
		Vector3[] points = { new Vector3 (2, 0, 0), new Vector3 (2, 0, 2), new Vector3 (0, 0, 2) };
		// Positions are compared exactly. MoveTowards lands exactly on each target and Vector3
		// compares field by field, so IndexOf can match a visited point.
		foreach (Vector3 point in points)
			Make ("Point", point).transform.parent = move.MovingPoints;
		List<Vector3> visited = new List<Vector3> ();
		for (int i = 0; i < 200; i++)
		{
			Engine.Frame ();
			if (Array.IndexOf (points, mover.transform.position) >= 0 && !visited.Contains (mover.transform.position))
				visited.Add (mover.transform.position);
		}
		Assert.Equal (points, visited);
		Assert.Equal (points[2], mover.transform.position);
		Assert.Equal ("idle", mover.GetComponent<Animation> ().playing);
		Assert.True (GameSetup.isLevelFinish);
	}

	[Fact]
	public void KillTargetShowsTheLevelFinishedDialogueOnceThreeSecondsLater ()
	{
		GameSetup setup = Camera ();
		setup.gameObject.AddComponent<GamePlay> ().maxTarget = 2;
		Engine.Frame ();
		GamePlay.targetCount = 2;
		// 145 frames (2.9 s) and then 10 more (3.1 s) bracket the three-second delay. Showing the
		// dialogue sets timeScale to 0.
		Engine.Frame (145);
		Assert.False (setup.levelFinishDialogue.activeSelf);
		Engine.Frame (10);
		Assert.True (setup.levelFinishDialogue.activeSelf);
		Assert.Equal (0, Time.timeScale);
		// With the dialogue hidden and time restored, 200 more frames must show nothing, because
		// GameSetup's isLevelEnded flag lets EndLevel schedule only once.
		setup.levelFinishDialogue.SetActive (false);
		Time.timeScale = 1;
		Engine.Frame (200);
		Assert.False (setup.levelFinishDialogue.activeSelf || setup.gameOverDialogue.activeSelf);
	}

	[Fact]
	public void PlayersDeathShowsTheGameOverDialogueTwoSecondsLater ()
	{
		GameSetup setup = Camera ();
		HealthManager player = Player ();
		Engine.Frame ();
		player.gameObject.SendMessage ("ApplyDamage", 100f);
		Assert.True (player.GetComponent<Animator> ().GetBool ("isDead"));
		Engine.Frame ();
		Assert.True (HealthManager.playerDead);
		// From the damage, 96 frames (1.92 s) pass without the dialogue and 106 frames (2.12 s)
		// with it, bracketing the two-second delay.
		Engine.Frame (95);
		Assert.False (setup.gameOverDialogue.activeSelf);
		Engine.Frame (10);
		Assert.True (setup.gameOverDialogue.activeSelf);
		Assert.Equal (0, Time.timeScale);
	}
}
