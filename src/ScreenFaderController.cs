using System.Collections;
using UnityEngine;
using DinoRunner;

/// <summary>
/// The full-screen fader (object "ScreenFader"): a sprite over the scene behind the dialogs, and "TopSprite" over
/// everything. Both start clear; fades move toward their colour in unscaled time, so they also run while paused.
/// </summary>
public class ScreenFaderController : MonoBehaviour {

	//seconds a full fade takes
	public float fadeTime = 0.5f;

	private SpriteRenderer sprite;
	private SpriteRenderer topSprite;
	private Color spriteTarget;
	private Color topTarget;

	void Awake() {
		sprite = GetComponent<SpriteRenderer>();
		topSprite = transform.Find("TopSprite").GetComponent<SpriteRenderer>();
		sprite.color = spriteTarget = Color.clear;
		topSprite.color = topTarget = Color.clear;
	}

	void Update() {
		float step = IndependentTime.deltaTime / fadeTime;
		sprite.color = Towards(sprite.color, spriteTarget, step);
		topSprite.color = Towards(topSprite.color, topTarget, step);
	}

	private static Color Towards(Color from, Color to, float step) {
		return new Color(Mathf.MoveTowards(from.r, to.r, step), Mathf.MoveTowards(from.g, to.g, step),
			Mathf.MoveTowards(from.b, to.b, step), Mathf.MoveTowards(from.a, to.a, step));
	}

	//fades to black, then the loading scene loads the asked one
	public void goToNextScene(string scene) {
		spriteTarget = Color.black;
		StartCoroutine(LoadAfterFade(scene));
	}

	private IEnumerator LoadAfterFade(string scene) {
		for (float time = 0f; time < fadeTime; time += IndependentTime.deltaTime) {
			yield return null;
		}
		GameManagerScript.Instance.nextLoadedScene = scene;
		Application.LoadLevel(Constants.GAME_SCENE_LOADING);
	}

	public void setFade(float alpha) {
		sprite.color = spriteTarget = new Color(0f, 0f, 0f, alpha);
	}

	public void clearFade() {
		setFade(0f);
	}

	public void fadeToColor(float r, float g, float b, float a) {
		spriteTarget = new Color(r, g, b, a);
	}

	public void fadeOutSprite() {
		spriteTarget = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0f);
	}

	public void setTopFade(float alpha) {
		topSprite.color = topTarget = new Color(0f, 0f, 0f, alpha);
	}

	public void FadeToClearTopSprite() {
		topTarget = Color.clear;
	}

	public void setSortingLayer(string layerName) {
		sprite.sortingLayerName = layerName;
	}
}
