/*
 * Plays a chain of comic scenes at startup, each scene's animation at a time, and loads the
 * GlobalMap scene once the last one reports back. Save data is loaded first and flagged so the
 * comics count as shown. Clicking the object skips to the map and fades the overlay sprite in over
 * about one second.
 */
using UnityEngine;
using System.Collections;

public class ComicsManager : MonoBehaviour {

	[SerializeField]
	private ComicsScene[] comics_scenes;

	[SerializeField]
	private tk2dBaseSprite  img_fade;

	private bool to_close_after_fade = false;
	private bool loading = false;

	private void Start () {
		Saver.Instance.Load();
		Saver.Instance.vars.showed_comics = true;

		// With an empty array no scene plays and nothing calls PlayNextComicsScene, so the map
		// only loads on a click.
		if (this.comics_scenes.Length > 0) {
			this.comics_scenes[0].PlayAnimation();
		}
	}

	public void PlayNextComicsScene (ComicsScene current_comics_scene) {
		bool play_menu = true;
		for (int i = 0; i < this.comics_scenes.Length; i ++) {
			// Advances only when the passed scene is found and is not the last one; an unknown or
			// final scene leaves play_menu true and loads the map.
			if (current_comics_scene == this.comics_scenes[i] && i + 1 < this.comics_scenes.Length) {
				this.comics_scenes[i + 1].PlayAnimation();
				play_menu = false;
				break;
			}
		}
		if (play_menu) PlayGame();
	}

	public void ShowFade () {
		StartCoroutine("StartShowFade");
	}

	public void HideFade () {
		StartCoroutine("StartHideFade");
	}

	private IEnumerator StartShowFade () {
		float timer = 0.0f;
		while (true) {
			timer += Time.deltaTime; 
			// Clamped so alpha ends at exactly 1; the loop still yields one more frame before
			// leaving.
			if (timer > 1.0f) timer = 1.0f;
			Color color = this.img_fade.color;
			color.a = timer;
			this.img_fade.color = color;

			yield return null;
			if (timer >= 1.0f) break;
		}

		if (this.to_close_after_fade) {
			this.PlayGame();
		}
	}

	private IEnumerator StartHideFade () {
		float timer = 1.0f;
		while (true) {
			timer -= Time.deltaTime; 
			if (timer < 0.0f) timer = 0.0f;
			Color color = this.img_fade.color;
			color.a = timer;
			this.img_fade.color = color;
			
			yield return null;
			if (timer <= 0.0f) {
				break;
			}
		}
	}

	private void OnMouseDown () {
		SceneManager.Instance.LoadScene("GlobalMap");
		this.loading = true;
		this.to_close_after_fade = true;
		this.StartCoroutine(this.StartShowFade());
	}

	private void PlayGame () {
		SceneManager.Instance.LoadScene("GlobalMap");
		this.loading = true;
	}


}
