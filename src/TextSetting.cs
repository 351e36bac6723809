/*
 * Keeps a sibling Text's color matched to a chosen Colors.ColorType. Awake applies the stored
 * type, in edit mode as well, and setting TEXT_COLOR_TYPE stores the type and recolors the text at
 * once. The TEXT getter looks up the Text component on every access, so it is null when none is
 * attached.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TextSetting : MonoBehaviour
{
    [HideInInspector]
    private Text m_text;
    [HideInInspector]
    public Colors.ColorType m_text_colorType;

    public Text TEXT
    {
        get
        {
            Text t = this.GetComponent<Text>();
            return t;
        }
    }

    public Colors.ColorType TEXT_COLOR_TYPE
    {
        set
        {
            this.m_text_colorType = value;
            this.TEXT.color = Colors.GetColorByColorType(value);
        }
        get
        {
            return this.m_text_colorType;
        }
    }

    void Awake()
    {
        this.m_text = this.TEXT;
        if (null != this.m_text)
        {
            this.m_text.color = Colors.GetColorByColorType(this.m_text_colorType);
        }
    }

    void Start()
    {
    }
}
