using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test builds the objects it needs in the engine stand-in, from a clean state.
public abstract class SceneTest
{
	protected SceneTest ()
	{
		Engine.Reset ();
		GamePlay.targetCount = 0;
		HitCheck.hittingEnemy = false;
		HealthManager.playerDead = false;
		GameSetup.isLevelFinish = false;
		LevelSelection.LevelSelect = 0;
		MoPubAds.loaded.Clear ();
		MoPubAds.shown.Clear ();
		typeof (MainMenu).GetField ("isBackToMainMenu", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, false);
	}

	protected static GameObject Make (string name, Vector3 position = default, string tag = "Untagged", float radius = 0)
	{
		GameObject o = new GameObject (name) { tag = tag };
		o.transform.position = position;
		if (radius > 0)
			o.AddComponent<SphereCollider> ().radius = radius;
		return o;
	}

	// Gives each GameObject field of the component an object of its own, as the scene's references would;
	// the dialogues start hidden.
	protected static T Wire<T> (T component) where T : Component
	{
		foreach (FieldInfo f in typeof (T).GetFields ())
			if (f.FieldType == typeof (GameObject))
			{
				GameObject o = Make (f.Name);
				o.SetActive (!f.Name.Contains ("Dialogue"));
				f.SetValue (component, o);
			}
		component.gameObject.AddComponent<AudioSource> ();
		return component;
	}

	protected static HealthManager Health (GameObject o, HealthManager.BehaviourAction behaviour)
	{
		HealthManager health = o.AddComponent<HealthManager> ();
		health.behaviour = behaviour;
		return health;
	}

	// The object named MainCamera, with the level's end.
	protected static GameSetup Camera ()
	{
		return Wire (Make ("MainCamera").AddComponent<GameSetup> ());
	}
}
