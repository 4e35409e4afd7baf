using UnityEngine;
/// <summary>
/// Game-wide services, made on first use.
/// </summary>
public class GameEnvironment
{
	static GameEnvironment instance;
	public static GameEnvironment Instance
	{
		get { return instance ?? (instance = new GameEnvironment()); }
	}
	public GameSceneManager SceneManager = new GameSceneManager();
}

/// <summary>
/// Changes scene, showing the transition prefab from Resources where there is one.
/// </summary>
public class GameSceneManager
{
	public string TransitionPrefab;

	public void LoadScreen(string name)
	{
		GameObject tempTransition = Resources.Load(TransitionPrefab, typeof(GameObject)) as GameObject;
		if (tempTransition)
		{
			Object.Instantiate(tempTransition);
		}
		UnityEngine.SceneManagement.SceneManager.LoadScene(name);
	}
}
