/*
 * Build makes, in one call, the object tree that the framework finds by tag and by name, and
 * returns the references that the example loop reads. Every object is made through Ui, which gives
 * it a RectTransform and parents it with its local values kept. Program reads PopupText only while
 * SystemTips is active, so the popup prints nothing until something shows it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZWorld.Example
{
    /// <summary>
    /// The bare scene objects that Main, StartLoading and BattleManager look up, as the game's
    /// scene would hold them: a canvas with the ForwardCamera and its Load and SystemTips children,
    /// and the BattleCamera.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// Program reads LoadTips, PopupText and SystemTips from these on every frame.
        /// </summary>
        public GameObject Canvas, Forward, Battle, Load, SystemTips;
        public Text LoadTips, PopupText;
        public Button Btn1, Btn2;

        public static Scene Build()
        {
            var s = new Scene();
            s.Canvas = new GameObject("Canvas");
            s.Canvas.AddComponent<RectTransform>();
            s.Canvas.AddComponent<Canvas>();
            // The reference resolution is the size that the scaler scales the canvas layout from.
            s.Canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1334, 750);

            s.Forward = Ui("ForwardCamera", s.Canvas);
            // PanelManager finds this object with FindWithTag("ForwardCamera"), so the tag must
            // match exactly.
            s.Forward.tag = "ForwardCamera";
            s.Forward.AddComponent<Camera>();

            s.Load = Ui("Load", s.Forward);
            // These children exist only to be found by name; only the objects on the next line
            // carry an Image.
            foreach (var name in new[] { "Panel", "Logo", "Logo2", "LoadBgAnim" }) Ui(name, s.Load);
            foreach (var name in new[] { "LoadBg", "LoadBg2", "LogoT" }) Ui(name, s.Load).AddComponent<Image>();
            GameObject slider = Ui("Slider", s.Load);
            slider.AddComponent<Slider>();
            ((RectTransform)slider.transform).sizeDelta = new Vector2(600, 20);
            // LoadTips is a child of the Slider, not of Load, so a lookup by path has to go
            // through Slider.
            s.LoadTips = Ui("LoadTips", slider).AddComponent<Text>();
            Ui("light", slider);
            Ui("PercentTxt", slider).AddComponent<Text>();

            s.SystemTips = Ui("SystemTips", s.Forward);
            // The nested calls build Content/TxtContent/Text in one expression, and only the
            // innermost Text component is kept.
            s.PopupText = Ui("Text", Ui("TxtContent", Ui("Content", s.SystemTips))).AddComponent<Text>();
            // Content is found again by name because the nested call above returned only the Text.
            GameObject actions = Ui("Actions", s.SystemTips.transform.Find("Content").gameObject);
            s.Btn1 = Ui("Btn1", actions).AddComponent<Button>();
            Ui("Text", s.Btn1.gameObject).AddComponent<Text>();
            s.Btn2 = Ui("Btn2", actions).AddComponent<Button>();
            Ui("Text", s.Btn2.gameObject).AddComponent<Text>();
            // SystemTips starts hidden, so Program prints no popup text until some code activates
            // it.
            s.SystemTips.SetActive(false);

            s.Battle = new GameObject("BattleCamera");
            s.Battle.tag = "BattleCamera";
            // The tag sits on the empty parent and the Camera on a child with the same name, so a
            // lookup by tag gets the parent and the camera has to be reached through its child.
            new GameObject("BattleCamera").AddComponent<Camera>().transform.SetParent(s.Battle.transform);
            return s;
        }

        /// <summary>
        /// Passing false to SetParent keeps the new object's default local values instead of
        /// changing them to hold its world placement.
        /// </summary>
        static GameObject Ui(string name, GameObject parent)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
