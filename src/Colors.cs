/*
 * Maps each ColorType to a fixed, fully opaque Unity Color; every colour has alpha 1.
 */
using UnityEngine;

/// <summary>
/// The text colour palette, by colour type.
/// </summary>
public class Colors {
    /// <summary>
    /// Members take integers in declaration order, starting with White as 0, so inserting a member
    /// shifts the value of each member after it.
    /// </summary>
    public enum ColorType {
        White,
        Black,
        Gray,
        Red,
        Green,
        Blue,
        Yellow,
        Orange,
        Purple,
    }

    /// <summary>
    /// White has no case of its own. White, and any value outside the enum such as a cast integer,
    /// falls to the default and comes back white.
    /// </summary>
    public static Color GetColorByColorType(ColorType type) {
        switch (type) {
            case ColorType.Black: return new Color(0, 0, 0, 1);
            case ColorType.Gray: return new Color(0.6f, 0.6f, 0.6f, 1);
            case ColorType.Red: return new Color(0.93f, 0.2f, 0.2f, 1);
            case ColorType.Green: return new Color(0.3f, 0.85f, 0.3f, 1);
            case ColorType.Blue: return new Color(0.25f, 0.6f, 1f, 1);
            case ColorType.Yellow: return new Color(1f, 0.86f, 0.25f, 1);
            case ColorType.Orange: return new Color(1f, 0.55f, 0.1f, 1);
            case ColorType.Purple: return new Color(0.75f, 0.35f, 1f, 1);
            default: return new Color(1, 1, 1, 1);
        }
    }
}
