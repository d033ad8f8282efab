/*
 * Holds colours and fonts assigned in the inspector for other components to read; it has no logic
 * of its own.
 */
using UnityEngine;

public class TemplateManager : MonoBehaviour
{
	public Color mainColor;
	public Color secondaryColor;
	public Color backgroundColor;

	public Font regularFont;
	public Font boldFont;
	public Font heavyFont;
}
