/*
 * Drives a loading scene. On start it keeps the screen awake, unloads unused assets and forces a
 * garbage collection. If the game manager has no sounds yet, it loads and instantiates the sounds
 * prefab and passes it over. It then loads the manager's nextLoadedScene asynchronously and logs
 * the elapsed time in whole seconds. The second coroutine starts only after the first finishes, so
 * the unload always comes before the load.
 */
using UnityEngine;
using System.Collections;

public class LoadAsyncController : MonoBehaviour {

    float time;
	// Use this for initialization
	void Start () {
        time = Time.time;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        StartCoroutine(StartUnloadAssets());
	}

    IEnumerator StartUnloadAssets()
    {
        AsyncOperation async = Resources.UnloadUnusedAssets();
        yield return async;

        System.GC.Collect();
        StartCoroutine(StartLoadAsync());
    }

    IEnumerator StartLoadAsync()
    {
        if (!GameManagerScript.Instance.soundsLoaded)
        {
            ResourceRequest request = Resources.LoadAsync<GameObject>("Audio/Sounds");
            yield return request;
            GameObject sounds = Instantiate(request.asset as GameObject) as GameObject;
            GameManagerScript.Instance.LoadSounds(sounds);
        }

        AsyncOperation async = Application.LoadLevelAsync(GameManagerScript.Instance.nextLoadedScene);
        yield return async;

        if (GameManagerScript.Instance)
        {
            GameManagerScript.Instance.googleAnalytics.LogTiming("Loading", (long)(Time.time - time),
                GameManagerScript.Instance.nextLoadedScene, string.Empty);
        }
        print("Loading complete");
    }
}
