/*
 * A comics panel that activates itself to play, asks the ComicsManager for the next scene when
 * stopped, and passes fade requests on to it.
 */
using UnityEngine;

public class ComicsScene : MonoBehaviour {

	[SerializeField]
	private ComicsManager comics_manager;

	public void PlayAnimation () {
		this.gameObject.SetActive(true);
	}

	public void StopAnimation () {
		// The manager is told before this object deactivates itself.
		this.comics_manager.PlayNextComicsScene(this);
		this.gameObject.SetActive(false);
	}

	public void ShowFade () {
		this.comics_manager.ShowFade();
	}

	public void HideFade () {
		this.comics_manager.HideFade();
	}


}
