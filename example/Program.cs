// The start: the engine's part for one level. It builds the level's objects as its scene would hold them and
// runs their frames in the engine stand-in until the level ends.
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Only a positive radius adds a SphereCollider, and Physics here finds only sphere colliders,
	/// so an object made with the default radius 0 never collides or stops a raycast.
	/// </summary>
	static GameObject Make (string name, Vector3 position, string tag = "Untagged", float radius = 0)
	{
		GameObject o = new GameObject (name) { tag = tag };
		o.transform.position = position;
		if (radius > 0)
			o.AddComponent<SphereCollider> ().radius = radius;
		return o;
	}

	static void Main ()
	{
		GameObject mainCamera = Make ("MainCamera", Vector3.zero);
		GameSetup setup = mainCamera.AddComponent<GameSetup> ();
		// Both dialogues start inactive because the loop below stops on the first frame in which
		// either one is active.
		setup.levelFinishDialogue = Make ("LevelFinishDialogue", Vector3.zero);
		setup.gameOverDialogue = Make ("GameOverDialogue", Vector3.zero);
		setup.levelFinishDialogue.SetActive (false);
		setup.gameOverDialogue.SetActive (false);
		mainCamera.AddComponent<GamePlay> ().maxTarget = 1;

		GameObject player = Make ("Player", new Vector3 (0, 0, 100), "Player", 1);
		player.AddComponent<Rigidbody> ();
		player.AddComponent<Animator> ();
		HealthManager playerHealth = player.AddComponent<HealthManager> ();
		playerHealth.healthProgress = Make ("HealthBar", Vector3.zero).AddComponent<Image> ();
		playerHealth.smokeParticles = Make ("Smoke", Vector3.zero).AddComponent<ParticleSystem> ();
		player.AddComponent<DamageHandler> ().applyDamage = 10;
		// HitCheck is placed at z = 102 before it is parented. The parent setter keeps world
		// position, so it sits 2 units ahead of the player (local z = 2) and moves with the
		// player.
		GameObject hitCheck = Make ("HitCheck", new Vector3 (0, 0, 102), radius: 1);
		hitCheck.GetComponent<SphereCollider> ().isTrigger = true;
		hitCheck.AddComponent<HitCheck> ();
		hitCheck.transform.parent = player.transform;

		// MakePrefab takes the bullet out of the scene, so it never starts, updates or collides by
		// itself. Components added to it afterwards are still copied into each Instantiate clone.
		GameObject bullet = Engine.MakePrefab (Make ("Bullet", Vector3.zero, radius: 0.1f));
		bullet.AddComponent<Rigidbody> ();
		BulletScript bulletScript = bullet.AddComponent<BulletScript> ();
		bulletScript.hitExplosionPrefab = Engine.MakePrefab (Make ("Explosion", Vector3.zero));
		bulletScript.palyerDamage = 25;
		bulletScript.enemyDamage = 10;

		GameObject robot = Make ("Robot", Vector3.zero, "EnemyRobot", 1);
		Animation animation = robot.AddComponent<Animation> ();
		animation.AddClip ("idle", 1);
		animation.AddClip ("walk", 1);
		animation.AddClip ("shoot", 0.8f);
		animation.AddClip ("death", 1);
		robot.AddComponent<NavMeshAgent> ();
		Transform points = Make ("PatrolPoints", Vector3.zero).transform;
		// The children keep this order. NavMeshMovement heads for child 0 first and wraps with a
		// modulo. At 3.5 units/s, which is 0.07 units a frame, the first 8-unit leg takes about
		// 115 frames.
		foreach (Vector3 point in new[] { new Vector3 (0, 0, -8), new Vector3 (8, 0, -8), new Vector3 (8, 0, 0) })
			Make ("Point", point).transform.parent = points;
		robot.AddComponent<NavMeshMovement> ().points = points;
		EnemyAI enemyAI = robot.AddComponent<EnemyAI> ();
		enemyAI.bulletPrefab = bullet;
		enemyAI.bulletSpawn = Make ("Gun", new Vector3 (0, 0, 1.5f)).transform;
		enemyAI.bulletSpawn.parent = robot.transform;
		HealthManager robotHealth = robot.AddComponent<HealthManager> ();
		robotHealth.behaviour = HealthManager.BehaviourAction.enemy;
		robot.AddComponent<bl_MiniMapItem> ();

		string last = null;
		// At 0.02 s a frame, 1500 frames cap the run at 30 s of game time.
		for (int frame = 1; frame <= 1500 && !setup.levelFinishDialogue.activeSelf && !setup.gameOverDialogue.activeSelf; frame++)
		{
			// Its car controller is not in this code: the player is moved into the robot's attack range.
			if (frame == 200)
			{
				// Frame 200 is t = 4 s. The HitCheck child moves along with the player.
				player.transform.position = robot.transform.position + new Vector3 (5, 0, 0);
				Debug.Log ("-- the player drives up to the robot");
			}
			Engine.Frame ();
			// Instantiate appends "(Clone)" to the name, so Find sees any active bullet made from
			// the prefab.
			string state = "robot " + animation.playing + ", bullet " + (GameObject.Find ("Bullet(Clone)") ? "in flight" : "none") + ", player health " + playerHealth.currentHealth;
			if (state != last || frame % 50 == 0)
				Debug.Log ("-- t=" + Time.time.ToString ("F2") + "s: " + state + ", robot at " + robot.transform.position);
			last = state;
		}
		Debug.Log ("-- end: player health " + playerHealth.currentHealth + ", robot health " + robotHealth.currentHealth + ", kills " + GamePlay.targetCount
			+ ", coins " + PlayerPrefs.GetInt ("CashPref") + ", showing " + (setup.gameOverDialogue.activeSelf ? "game over" : setup.levelFinishDialogue.activeSelf ? "level finished" : "no dialogue"));
	}
}
