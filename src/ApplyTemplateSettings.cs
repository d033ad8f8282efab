/*
 * Skins the UI and mesh components on its own GameObject with the colours and fonts held by a
 * scene TemplateManager, once, in Start. Two Inspector choices drive it: colorType picks one of
 * the manager's main, secondary or background colours, and fontType picks one of its three fonts.
 * Start checks each supported component type in turn (labels, sprites, popup lists, inputs and
 * buttons, uGUI images and selectables, and mesh renderers). Every one present gets written, so
 * one object can pass through several branches, and a later branch can overwrite what an earlier
 * one set.
 */
using UnityEngine;

public class ApplyTemplateSettings : MonoBehaviour {

    /// <summary>
    /// Selects which of the three TemplateManager colours a component receives. Several branches
    /// below map a choice to a different or contrasting colour rather than the same-named one.
    /// </summary>
    public enum ColorType { Main, Secondary, Background };
    public ColorType colorType;

    /// <summary>
    /// Selects regularFont, boldFont or heavyFont from the TemplateManager; only the UILabel and
    /// UIPopupList branches read it.
    /// </summary>
    public enum FontType { Regular, Bold, Heavy };
    public FontType fontType;

    // Use this for initialization
    private void Start ()
    {
	    
        // Finds a TemplateManager anywhere in the loaded scene by type. Its values are read only
        // here, so changes made to the manager after this Start are not applied to this object.
        TemplateManager templateManager = FindObjectOfType(typeof(TemplateManager)) as TemplateManager;

        // Unity's bool conversion is false for a missing or destroyed object. In that case the
        // message is logged and no component on this object is touched.
        if (!templateManager)
        {
            Debug.Log("Can't find TemplateManager");
            return;
        }

        // Labels & 2D Texts
        if (GetComponent<UILabel>() != null)
        {
            // Regular, Bold and Heavy map to regularFont, boldFont and heavyFont on the label's
            // trueTypeFont.
            switch (fontType)
            {
                case FontType.Regular:
                    GetComponent<UILabel>().trueTypeFont = templateManager.regularFont;
                    break;
                case FontType.Bold:
                    GetComponent<UILabel>().trueTypeFont = templateManager.boldFont;
                    break;
                case FontType.Heavy:
                    GetComponent<UILabel>().trueTypeFont = templateManager.heavyFont;
                    break;
                // Reached only when fontType holds an integer matching no declared member, for
                // example a value cast from an int. It then falls back to the regular font, as the
                // colour switches fall back to mainColor.
                default:
                    GetComponent<UILabel>().trueTypeFont = templateManager.regularFont;
                    break;
            }

            // Labels take the template colour whole, alpha included, unlike the sprite, image and
            // mesh branches below, which keep their own alpha.
            switch (colorType)
            {
                case ColorType.Main:
                    GetComponent<UILabel>().color = templateManager.mainColor;
                    break;
                case ColorType.Secondary:
                    GetComponent<UILabel>().color = templateManager.secondaryColor;
                    break;
                case ColorType.Background:
                    GetComponent<UILabel>().color = templateManager.backgroundColor;
                    break;
                default:
                    GetComponent<UILabel>().color = templateManager.mainColor;
                    break;
            }
        }

        // UIWidgets
        if (GetComponent<UISprite>() != null)
        {
			// Only the RGB comes from the template; the sprite's current alpha is carried over.
			// Example: a sprite colour of (1,1,1,0.4) with mainColor (0.2,0.6,1,1) gives
			// (0.2,0.6,1,0.4).
			switch (colorType)
			{
				case ColorType.Main:
                    GetComponent<UISprite>().color = new Color(templateManager.mainColor.r, templateManager.mainColor.g, templateManager.mainColor.b, GetComponent<UISprite>().color.a);
					break;
				case ColorType.Secondary:
                    GetComponent<UISprite>().color = new Color(templateManager.secondaryColor.r, templateManager.secondaryColor.g, templateManager.secondaryColor.b, GetComponent<UISprite>().color.a);
					break;
				case ColorType.Background:
                    GetComponent<UISprite>().color = new Color(templateManager.backgroundColor.r, templateManager.backgroundColor.g, templateManager.backgroundColor.b, GetComponent<UISprite>().color.a);
					break;
				default:
                    GetComponent<UISprite>().color = new Color(templateManager.mainColor.r, templateManager.mainColor.g, templateManager.mainColor.b, GetComponent<UISprite>().color.a);
					break;
			}
        }

        //UGUI
        if (GetComponent<UnityEngine.UI.Image>() != null)
        {
            // A uGUI Image follows the same rule as the sprite: template RGB, existing alpha kept.
            switch (colorType)
            {
                case ColorType.Main:
                    GetComponent<UnityEngine.UI.Image>().color = new Color(templateManager.mainColor.r, templateManager.mainColor.g, templateManager.mainColor.b, GetComponent<UnityEngine.UI.Image>().color.a);
                    break;
                case ColorType.Secondary:
                    GetComponent<UnityEngine.UI.Image>().color = new Color(templateManager.secondaryColor.r, templateManager.secondaryColor.g, templateManager.secondaryColor.b, GetComponent<UnityEngine.UI.Image>().color.a);
                    break;
                case ColorType.Background:
                    GetComponent<UnityEngine.UI.Image>().color = new Color(templateManager.backgroundColor.r, templateManager.backgroundColor.g, templateManager.backgroundColor.b, GetComponent<UnityEngine.UI.Image>().color.a);
                    break;
                default:
                    GetComponent<UnityEngine.UI.Image>().color = new Color(templateManager.mainColor.r, templateManager.mainColor.g, templateManager.mainColor.b, GetComponent<UnityEngine.UI.Image>().color.a);
                    break;
            }
        }
        // Covers any uGUI Selectable, such as a Button or Toggle. The normal, highlighted, pressed
        // and disabled states all get the same template RGB, and each keeps its own alpha, so
        // after this the states differ only in alpha.
        if (GetComponent<UnityEngine.UI.Selectable>() != null)
        {
            UnityEngine.UI.ColorBlock colorBlock = new UnityEngine.UI.ColorBlock();
            UnityEngine.UI.Selectable selectableTemp = GetComponent<UnityEngine.UI.Selectable>();
            // ColorBlock is a struct, so this is a copy, and edits to it have no effect until it
            // is assigned back to selectableTemp.colors in each case.
            colorBlock = selectableTemp.colors;
            switch (colorType)
            {
                case ColorType.Main:
                    colorBlock.pressedColor = new Color(templateManager.mainColor.r, templateManager.mainColor.g, templateManager.mainColor.b, colorBlock.pressedColor.a);
                    colorBlock.highlightedColor = new Color(templateManager.mainColor.r, templateManager.mainColor.g, templateManager.mainColor.b, colorBlock.highlightedColor.a);
                    colorBlock.disabledColor = new Color(templateManager.mainColor.r, templateManager.mainColor.g, templateManager.mainColor.b, colorBlock.disabledColor.a);
                    colorBlock.normalColor = new Color(templateManager.mainColor.r, templateManager.mainColor.g, templateManager.mainColor.b, colorBlock.normalColor.a);
                    // Writing the modified copy back is what applies the colours; the Selectable
                    // then uses the new block for its state transitions.
                    selectableTemp.colors = colorBlock;
                    break;
                case ColorType.Secondary:
                    colorBlock.normalColor = new Color(templateManager.secondaryColor.r, templateManager.secondaryColor.g, templateManager.secondaryColor.b, colorBlock.normalColor.a);
                    colorBlock.disabledColor = new Color(templateManager.secondaryColor.r, templateManager.secondaryColor.g, templateManager.secondaryColor.b, colorBlock.disabledColor.a);
                    colorBlock.highlightedColor = new Color(templateManager.secondaryColor.r, templateManager.secondaryColor.g, templateManager.secondaryColor.b, colorBlock.highlightedColor.a);
                    colorBlock.pressedColor = new Color(templateManager.secondaryColor.r, templateManager.secondaryColor.g, templateManager.secondaryColor.b, colorBlock.pressedColor.a);
                    selectableTemp.colors = colorBlock;
                    break;
                case ColorType.Background:
                    colorBlock.normalColor = new Color(templateManager.backgroundColor.r, templateManager.backgroundColor.g, templateManager.backgroundColor.b, colorBlock.normalColor.a);
                    colorBlock.disabledColor = new Color(templateManager.backgroundColor.r, templateManager.backgroundColor.g, templateManager.backgroundColor.b, colorBlock.disabledColor.a);
                    colorBlock.highlightedColor = new Color(templateManager.backgroundColor.r, templateManager.backgroundColor.g, templateManager.backgroundColor.b, colorBlock.highlightedColor.a);
                    colorBlock.pressedColor = new Color(templateManager.backgroundColor.r, templateManager.backgroundColor.g, templateManager.backgroundColor.b, colorBlock.pressedColor.a);
                    selectableTemp.colors = colorBlock;
                    break;
                default:
                    colorBlock.normalColor = new Color(templateManager.mainColor.r, templateManager.mainColor.g, templateManager.mainColor.b, colorBlock.normalColor.a);
                    colorBlock.disabledColor = new Color(templateManager.mainColor.r, templateManager.mainColor.g, templateManager.mainColor.b, colorBlock.disabledColor.a);
                    colorBlock.highlightedColor = new Color(templateManager.mainColor.r, templateManager.mainColor.g, templateManager.mainColor.b, colorBlock.highlightedColor.a);
                    colorBlock.pressedColor = new Color(templateManager.mainColor.r, templateManager.mainColor.g, templateManager.mainColor.b, colorBlock.pressedColor.a);
                    selectableTemp.colors = colorBlock;
                    break;
            }
        }

        // Reading MeshRenderer.material gives this renderer its own material instance, so the
        // colour change stays on this object and leaves the shared material asset alone. RGB comes
        // from the template and the material's existing alpha is kept.
        if (GetComponent<MeshRenderer>() != null)
        {
            switch (colorType)
            {
                case ColorType.Main:
                    GetComponent<MeshRenderer>().material.color = new Color(templateManager.mainColor.r, templateManager.mainColor.g, templateManager.mainColor.b, GetComponent<MeshRenderer>().material.color.a);
                    break;

                case ColorType.Secondary:
                    GetComponent<MeshRenderer>().material.color = new Color(templateManager.secondaryColor.r, templateManager.secondaryColor.g, templateManager.secondaryColor.b, GetComponent<MeshRenderer>().material.color.a);
                    break;
                case ColorType.Background:
                    GetComponent<MeshRenderer>().material.color = new Color(templateManager.backgroundColor.r, templateManager.backgroundColor.g, templateManager.backgroundColor.b, GetComponent<MeshRenderer>().material.color.a);
                    break;
                default:
                    GetComponent<MeshRenderer>().material.color = new Color(templateManager.mainColor.r, templateManager.mainColor.g, templateManager.mainColor.b, GetComponent<MeshRenderer>().material.color.a);
                    break;
            }
        }
        
        // Popup lists get text, background and highlight colours plus a font. Main and Secondary
        // both assign mainColor to all three; only Background mixes them, with secondaryColor text
        // over backgroundColor.
        if (GetComponent<UIPopupList>() != null)
        {

            switch (colorType)
            {
                case ColorType.Main:
                    GetComponent<UIPopupList>().textColor = templateManager.mainColor;
                    GetComponent<UIPopupList>().backgroundColor = templateManager.mainColor;
                    GetComponent<UIPopupList>().highlightColor = templateManager.mainColor;
                    break;
                case ColorType.Secondary:
                    GetComponent<UIPopupList>().textColor = templateManager.mainColor;
                    GetComponent<UIPopupList>().backgroundColor = templateManager.mainColor;
                    GetComponent<UIPopupList>().highlightColor = templateManager.mainColor;
                    break;
                case ColorType.Background:
                    GetComponent<UIPopupList>().textColor = templateManager.secondaryColor;
                    GetComponent<UIPopupList>().backgroundColor = templateManager.backgroundColor;
                    GetComponent<UIPopupList>().highlightColor = templateManager.backgroundColor;
                    break;
                default:
                    GetComponent<UIPopupList>().textColor = templateManager.mainColor;
                    GetComponent<UIPopupList>().backgroundColor = templateManager.mainColor;
                    GetComponent<UIPopupList>().highlightColor = templateManager.mainColor;
                    break;
            }
            // Same font mapping as for labels, applied to the popup's trueTypeFont.
            switch (fontType)
            {
                case FontType.Regular:
                    GetComponent<UIPopupList>().trueTypeFont = templateManager.regularFont;
                    break;
                case FontType.Bold:
                    GetComponent<UIPopupList>().trueTypeFont = templateManager.boldFont;
                    break;
                case FontType.Heavy:
                    GetComponent<UIPopupList>().trueTypeFont = templateManager.heavyFont;
                    break;
                default:
                    GetComponent<UIPopupList>().trueTypeFont = templateManager.regularFont;
                    break;
            }
        }

        // This branch also writes the UISprite on the same object, when there is one, overriding
        // the sprite colour set above, alpha included.
        if (GetComponent<UIInput>() != null)
        {

            // Text and caret share one colour and the selection uses another. Main gives main text
            // with background selection, Secondary gives secondary text with main selection, and
            // Background gives background text with main selection. These assignments replace
            // alpha as well.
            switch (colorType)
            {
                case ColorType.Main:
                    GetComponent<UIInput>().activeTextColor = templateManager.mainColor;
                    GetComponent<UIInput>().caretColor = templateManager.mainColor;
                    GetComponent<UIInput>().selectionColor = templateManager.backgroundColor;
                    // Every case, the default included, gives the sprite backgroundColor
                    // regardless of colorType.
                    if (GetComponent<UISprite>() != null)
                        GetComponent<UISprite>().color = templateManager.backgroundColor;
                    break;
                case ColorType.Secondary:
                    GetComponent<UIInput>().activeTextColor = templateManager.secondaryColor;
                    GetComponent<UIInput>().caretColor = templateManager.secondaryColor;
                    GetComponent<UIInput>().selectionColor = templateManager.mainColor;
                    if (GetComponent<UISprite>() != null)
                        GetComponent<UISprite>().color = templateManager.backgroundColor;
                    break;
                case ColorType.Background:
                    GetComponent<UIInput>().activeTextColor = templateManager.backgroundColor;
                    GetComponent<UIInput>().caretColor = templateManager.backgroundColor;
                    GetComponent<UIInput>().selectionColor = templateManager.mainColor;
                    if (GetComponent<UISprite>() != null)
                        GetComponent<UISprite>().color = templateManager.backgroundColor;
                    break;
                default:
                    GetComponent<UIInput>().activeTextColor = templateManager.mainColor;
                    GetComponent<UIInput>().caretColor = templateManager.mainColor;
                    GetComponent<UIInput>().selectionColor = templateManager.backgroundColor;
                    if (GetComponent<UISprite>() != null)
                        GetComponent<UISprite>().color = templateManager.backgroundColor;
                    break;
            }
        }

        // GetComponents returns every UIButton on this object, so each one is recoloured, and the
        // palette used depends on what its tweenTarget holds. A target with both a UILabel and a
        // UISprite takes the label palette; a target with neither is left unchanged.
        foreach (UIButton uiButton in GetComponents<UIButton>())
        {
            // Text targets rest and hover on the colorType colour and press to a contrasting one:
            // backgroundColor for Main and Secondary, secondaryColor for Background.
            if (uiButton.tweenTarget.GetComponent<UILabel>() != null)
            {
                switch (colorType)
                {
                    case ColorType.Main:
                        uiButton.defaultColor = templateManager.mainColor;
                        uiButton.hover = templateManager.mainColor;
                        uiButton.pressed = templateManager.backgroundColor;
                        break;
                    case ColorType.Secondary:
                        uiButton.defaultColor = templateManager.secondaryColor;
                        uiButton.hover = templateManager.secondaryColor;
                        uiButton.pressed = templateManager.backgroundColor;
                        break;
                    case ColorType.Background:
                        uiButton.defaultColor = templateManager.backgroundColor;
                        uiButton.hover = templateManager.backgroundColor;
                        uiButton.pressed = templateManager.secondaryColor;
                        break;
                    // This fallback differs from the Main case: it uses backgroundColor at rest
                    // with mainColor when pressed.
                    default:
                        uiButton.defaultColor = templateManager.backgroundColor;
                        uiButton.hover = templateManager.backgroundColor;
                        uiButton.pressed = templateManager.mainColor;
                        break;
                }

            }
            else if(uiButton.tweenTarget.GetComponent<UISprite>() != null)
            {
                // Sprite targets get the inverse. Main and Secondary rest on backgroundColor and
                // press to mainColor, while Background rests on mainColor and presses to
                // backgroundColor.
                switch (colorType)
                {
                    case ColorType.Main:
                        uiButton.defaultColor = templateManager.backgroundColor;
                        uiButton.hover = templateManager.backgroundColor;
                        uiButton.pressed = templateManager.mainColor;
                        break;
                    case ColorType.Secondary:
                        uiButton.defaultColor = templateManager.backgroundColor;
                        uiButton.hover = templateManager.backgroundColor;
                        uiButton.pressed = templateManager.mainColor;
                        break;
                    case ColorType.Background:
                        uiButton.defaultColor = templateManager.mainColor;
                        uiButton.hover = templateManager.mainColor;
                        uiButton.pressed = templateManager.backgroundColor;
                        break;
                    default:
                        uiButton.defaultColor = templateManager.mainColor;
                        uiButton.hover = templateManager.mainColor;
                        uiButton.pressed = templateManager.backgroundColor;
                        break;
                }
            }
        }
    }
}
