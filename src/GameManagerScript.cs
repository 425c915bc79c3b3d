/*
 * Loads the saved settings, hero, levels and achievements when the first manager wakes, keeps its
 * object across scene loads, and writes each back with BinaryFormatter under the persistent data
 * path. Static fields carry the chosen level and fight state between scenes, and isConnected is
 * refreshed every frame. Sounds play through seven AudioSources added in Awake; until LoadSounds
 * fills the name-to-clip table, the play methods get null clips. SaveGame unlocks the levels after
 * completed ones, then writes the hero, levels and achievements.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;
using DinoRunner;

/// <summary>
/// The game's persistent manager: the saved hero, settings, levels and achievements, the sounds, and the state
/// that passes from scene to scene. Made by the first scene from its prefab and kept across scenes.
/// </summary>
public class GameManagerScript : MonoBehaviour {

	public static GameManagerScript Instance;

	public static int CurrentLevelNumber = 1;
	public static bool IsResumedOrRessurect;
	public static int CURRENT_VS_ENEMY = 1;
	public static int BOSS_VS;
	public static bool isStoreLoaded;
	public static bool isConnected;

	public HeroGameState heroGameState;
	public Settings settings;
	public GameLevels gameLevels;
	public AchievementData achievementsData;
	public GoogleAnalyticsV3 googleAnalytics;

	public string previouslyLoadedScene = "";
	public string nextLoadedScene;
	public int currentHeroState = 1;
	public int resurrectAdsCounter;
	public bool isLotteryActive;
	public int vsFinalBossFightCounter;
	public stagesEnum openStage;
	public bool isMediaOpened;
	public AwardKind prizeForAds;
	public bool soundsLoaded;

	private Dictionary<SoundNames, AudioClip> sounds = new Dictionary<SoundNames, AudioClip>();
	private AudioSource music, effects, dino, enemy, pauseEffects, stone, immortality;
	private AudioSource[] pausable;

	void Awake() {
		// A later copy destroys its own object and returns before loading anything, so only the
		// first instance stays.
		if (Instance && Instance != this) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);

		//load everything now: the scene that made the manager uses it right away
		settings = Load<Settings>(Constants.settingsFileName) ?? new Settings();
		// The hero is saved inside a HeroSerializer wrapper, so the state is taken from its hero
		// field; with no file a fresh HeroGameState is used.
		HeroGameState.HeroSerializer hero = Load<HeroGameState.HeroSerializer>(Constants.saveFileName);
		heroGameState = hero != null ? hero.hero : new HeroGameState();
		gameLevels = Load<GameLevels>(Constants.levelsFileName) ?? new GameLevels();

		achievementsData = GetComponent<AchievementData>();
		XmlSerializer xml = new XmlSerializer(typeof(Achievement[]));
		// The Achievements text resource gives the default list; a saved list, when present,
		// replaces it whole rather than being merged.
		achievementsData.structure = new List<Achievement>((Achievement[])xml.Deserialize(new StringReader(Resources.Load<TextAsset>("Achievements").text)));
		AchievementData.Serializer achievements = Load<AchievementData.Serializer>(Constants.achievementsFileName);
		if (achievements != null) achievementsData.structure = achievements.structure;

		googleAnalytics = GetComponent<GoogleAnalyticsV3>();

		//the promotion popup is offered every fifth game start
		heroGameState.gameStartsCounter = heroGameState.gameStartsCounter % 5 + 1;
		SaveHero();

		music = gameObject.AddComponent<AudioSource>();
		effects = gameObject.AddComponent<AudioSource>();
		dino = gameObject.AddComponent<AudioSource>();
		enemy = gameObject.AddComponent<AudioSource>();
		stone = gameObject.AddComponent<AudioSource>();
		immortality = gameObject.AddComponent<AudioSource>();
		pauseEffects = gameObject.AddComponent<AudioSource>();
		stone.loop = immortality.loop = true;
		// pauseEffects is left out, so PauseAllSounds does not stop the sounds that play while
		// paused.
		pausable = new AudioSource[] { music, effects, dino, enemy, stone, immortality };

		isConnected = Application.internetReachability != NetworkReachability.NotReachable;
	}

	void Update() {
		isConnected = Application.internetReachability != NetworkReachability.NotReachable;
	}

	#region saving

	private static T Load<T>(string fileName) where T : class {
		// The file name is appended straight onto the path, with no separator added here.
		string path = Application.persistentDataPath + fileName;
		// A missing file yields null, which Awake replaces with new default objects.
		if (!File.Exists(path)) return null;
		using (FileStream file = File.OpenRead(path)) {
			return (T)new BinaryFormatter().Deserialize(file);
		}
	}

	private static void Save(string fileName, object data) {
		using (FileStream file = File.Create(Application.persistentDataPath + fileName)) {
			new BinaryFormatter().Serialize(file, data);
		}
	}

	public void SaveHero() {
		Save(Constants.saveFileName, new HeroGameState.HeroSerializer(heroGameState));
	}

	public void SaveSettings() {
		Save(Constants.settingsFileName, settings);
	}

	public void SaveAchievements() {
		Save(Constants.achievementsFileName, new AchievementData.Serializer(achievementsData));
	}

	public void SaveGame() {
		//a completed level opens the next one
		GameLevel[] levels = gameLevels.gameLevelsArray;
		// One forward pass: each Locked level right after a Completed one becomes Unlocked, so
		// with levels 1 and 2 Completed and 3 Locked, level 3 opens; an Unlocked level does not
		// open the one after it.
		for (int i = 1; i < levels.Length; i++) {
			if (levels[i - 1].LevelStatus == LevelStatuses.Completed && levels[i].LevelStatus == LevelStatuses.Locked)
				levels[i].LevelStatus = LevelStatuses.Unlocked;
		}
		SaveHero();
		Save(Constants.levelsFileName, gameLevels);
		SaveAchievements();
	}

	#endregion

	public GameLevel GetCurrentLevel() {
		// CurrentLevelNumber counts from 1, so level 1 is index 0; a value outside 1 to the array
		// length throws.
		return gameLevels.gameLevelsArray[CurrentLevelNumber - 1];
	}

	public bool checkPopupTime(int day) {
		// True when the last popup was shown on a different day from the one given.
		return heroGameState.lastPopupDisplayDay != day;
	}

	public void resetGameRuns() {
		heroGameState.gameStartsCounter = 0;
		SaveHero();
	}

	public void getRandomPrize() {
		//Meat, VS_Power, Extra_Life or Indestructibility
		prizeForAds = (AwardKind)Random.Range(0, 4);
	}

	public void Vibrate() {
		if (settings.VibrationsEnabled) Handheld.Vibrate();
	}

	#region sounds

	public void LoadSounds(GameObject soundsObject) {
		foreach (Sound sound in soundsObject.GetComponentsInChildren<Sound>()) {
			sounds[sound.Name] = sound.AudioClip;
		}
		soundsLoaded = true;
	}

	private AudioClip Clip(SoundNames name) {
		AudioClip clip;
		sounds.TryGetValue(name, out clip);
		return clip;
	}

	private void Play(AudioSource source, SoundNames name, float volume) {
		source.clip = Clip(name);
		source.volume = volume;
		source.Play();
	}

	public void PlaySoundEffect(SoundNames name) {
		// PlayOneShot lets effects overlap; the dino, enemy and other sources hold a single clip,
		// so a new sound there cuts off the previous one.
		effects.PlayOneShot(Clip(name), settings.EffectsVolume);
	}

	public void PlayDinoSound(SoundNames name) {
		Play(dino, name, settings.EffectsVolume);
	}

	public void PlayEnemySound(SoundNames name) {
		Play(enemy, name, settings.EffectsVolume);
	}

	public void PlayHitStoneSound(SoundNames name) {
		PlaySoundEffect(name);
	}

	public void PlayStoneImpactSound() {
		PlaySoundEffect(SoundNames.StoneImpact);
	}

	public void PlayRandomBloodSound() {
		// Adds 0 to 3 to Blood1, picking one of the four SoundNames values that start there.
		PlaySoundEffect(SoundNames.Blood1 + Random.Range(0, 4));
	}

	public void PlayStoneSound(bool play) {
		if (play) Play(stone, SoundNames.RollingStone, settings.EffectsVolume);
		else stone.Stop();
	}

	public void PlayImmortalityLoop(bool play) {
		if (play) Play(immortality, SoundNames.indestructibleLoop, settings.EffectsVolume);
		else immortality.Stop();
	}

	//plays while the game is paused
	public void PlayPauseSoundEffect(SoundNames name) {
		Play(pauseEffects, name, settings.EffectsVolume);
	}

	public void StopPauseSoundEffect() {
		pauseEffects.Stop();
	}

	public void PlayMusic(SoundNames name, bool loop) {
		music.loop = loop;
		Play(music, name, settings.MusicVolume);
	}

	public void PlayRandomStartMusic(SoundNames name) {
		music.loop = true;
		music.clip = Clip(name);
		music.volume = settings.MusicVolume;
		// Starts the looped track from a marker time chosen by Constants rather than from its
		// beginning.
		music.time = Constants.GetRandomSoundMarkerTime(name);
		music.Play();
	}

	public void StopMusic() {
		music.Stop();
	}

	public void SetMusicTempo(float tempo) {
		music.pitch = tempo;
	}

	public void PauseAllSounds() {
		foreach (AudioSource source in pausable) source.Pause();
	}

	public void ResumeAllSounds() {
		foreach (AudioSource source in pausable) source.UnPause();
	}

	public void ResumeOnlyMusic() {
		music.UnPause();
	}

	#endregion
}
