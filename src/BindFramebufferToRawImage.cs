/*
 * Shows the movie player's framebuffer texture on a UI RawImage each time the player raises its
 * play event.
 */
using UnityEngine;
using UnityEngine.UI;

public class BindFramebufferToRawImage : MonoBehaviour
{
	public MoviePlayerBase	moviePlayer;
	public RawImage				rawImage;

	void OnEnable()
	{
		moviePlayer.OnPlay += HandleOnPlay;
	}

	void OnDisable()
	{
		moviePlayer.OnPlay -= HandleOnPlay;
	}

	void HandleOnPlay (MoviePlayerBase caller)
	{
		rawImage.texture = moviePlayer.framebuffer;
	}
}
