using UnityEngine;

/// <summary>
/// Grows the sprite's fill every frame; animTime is a rate per second, so 0.5 fills from 0 to 1 in
/// 2 seconds.
/// </summary>
public class AutoFill : MonoBehaviour
{
    public float animTime = 0.5f;

	// Update is called once per frame
	private void Update ()
    {
        // NGUI clamps fillAmount to 0..1, so this keeps running harmlessly once full.
        GetComponent<UISprite>().fillAmount += Time.deltaTime * animTime;
	}
}
