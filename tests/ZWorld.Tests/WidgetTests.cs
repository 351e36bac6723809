/*
 * Checks UI widgets as the engine drives them: raycast filters on a polygon hit area, an image
 * that refuses hits and the guide mask, plus dropdown options, TextSetting colours and a video
 * player that feeds a RawImage. Fresh sets the screen to 1334×750, so screen point (667, 375) is
 * the centre, where widgets at the origin sit.
 */
using System.IO;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace ZWorld.Tests
{
    /// <summary>The UI widgets as the engine calls them.</summary>
    public class WidgetTests
    {
        static Camera Cam()
        {
            var cam = new GameObject("cam").AddComponent<Camera>();
            return cam;
        }

        [Fact]
        public void HitAreasMaskDropdownColoursAndVideo()
        {
            World.Fresh();
            Camera cam = Cam();
            var area = new GameObject("area").AddComponent<CustomButtonArea>();
            area.GetComponent<PolygonCollider2D>().points = new[] { new Vector2(-50, -50), new Vector2(50, -50), new Vector2(0, 50) };
            Assert.True(area.IsRaycastLocationValid(new Vector2(667, 375), cam));
            // At the centre the point is inside the triangle. Forty up and forty right, the
            // triangle spans only x from -5 to 5, so the point is outside.
            Assert.False(area.IsRaycastLocationValid(new Vector2(667 + 40, 375 + 40), cam));
            Assert.False(new GameObject("img").AddComponent<ImageMouseDisable>().IsRaycastLocationValid(Vector2.zero, cam));

            var drop = new GameObject("drop").AddComponent<ZDropdown>();
            drop.AddOptions(new[] { "one", "two" });
            Assert.Equal("two", drop.options[1].text);

            var text = new GameObject("label").AddComponent<Text>();
            var setting = text.gameObject.AddComponent<TextSetting>();
            // Adding TextSetting colours the text white at once, and setting TEXT_COLOR_TYPE
            // recolours it straight away.
            Assert.Equal(Colors.GetColorByColorType(Colors.ColorType.White).r, text.color.r);
            setting.TEXT_COLOR_TYPE = Colors.ColorType.Red;
            Assert.Equal(Colors.GetColorByColorType(Colors.ColorType.Red).g, text.color.g);

            var video = new GameObject("video");
            var player = video.AddComponent<VideoPlayer>();
            var raw = video.AddComponent<RawImage>();
            video.AddComponent<AVPlayOnUGUI>();
            StandIn.Frame();
            // After one frame, AVPlayOnUGUI has set the player to APIOnly.
            Assert.Equal(VideoRenderMode.APIOnly, player.renderMode);
            player.url = Path.Combine(System.AppContext.BaseDirectory, "StreamingAssets/game/logo.png");
            player.Play();
            StandIn.Frame();
            Assert.Same(player.texture, raw.texture);
            player.url = "missing.mp4";
            player.Play();
            // A missing file shows up only as a logged error.
            Assert.Contains(StandIn.Logs, l => l.Contains("ErrorLog:Cannot read file missing.mp4"));
        }

        /// <summary>The guide mask is a frame with a hole over the target, and clicks pass only through the hole.</summary>
        [Fact]
        public void GuideMaskHasAHoleOverItsTarget()
        {
            World.Fresh();
            Camera cam = Cam();
            var root = new GameObject("guide");
            // Sized to the screen, so root-local points map to offsets from the screen centre.
            root.AddComponent<RectTransform>().sizeDelta = new Vector2(1334, 750);
            var hole = new GameObject("MaskImage");
            hole.transform.SetParent(root.transform);
            var highlight = hole.AddComponent<Image>();
            var mask = root.AddComponent<MaskImage>();
            var target = new GameObject("target").AddComponent<RectTransform>();
            target.transform.SetParent(root.transform);
            target.sizeDelta = new Vector2(100, 40);
            target.localPosition = new Vector3(200, 100, 0);

            mask.SetTarget(target, false);
            // The hole is the target padded by 10 on each side: 100+20 by 40+20, centred on the
            // target.
            Assert.Equal(new Vector2(120, 60), highlight.rectTransform.sizeDelta);
            Assert.Equal(new Vector3(200, 100, 0), highlight.rectTransform.anchoredPosition3D);
            Assert.Equal(8, mask.mesh.vertices.Count);
            Assert.Equal(24, mask.mesh.indices.Count);
            // Vertex 4 is the padded hole's top-left corner: 200-60 = 140 and 100+30 = 130.
            Assert.Equal(new Vector3(140, 130, 0), mask.mesh.vertices[4].position);
            ICanvasRaycastFilter filter = mask;
            // At the target's centre the mask reports no hit, so the click passes through. At the
            // screen centre, outside the hole, the mask takes the hit.
            Assert.False(filter.IsRaycastLocationValid(new Vector2(667 + 200, 375 + 100), cam));
            Assert.True(filter.IsRaycastLocationValid(new Vector2(667, 375), cam));

            var stretched = new GameObject("stretched").AddComponent<RectTransform>();
            stretched.transform.SetParent(target.transform);
            stretched.anchorMin = Vector2.zero;
            stretched.anchorMax = Vector2.one;
            stretched.sizeDelta = new Vector2(-20, -20);
            mask.SetTarget(stretched, false);
            mask.SetTarget(stretched, false);
            // The stretched child is 80×20 inside the target, so the padded hole is 100×40. The
            // repeated call does not grow it.
            Assert.Equal(new Vector2(100, 40), highlight.rectTransform.sizeDelta);

            // With true, a copy of the target is added as the root's last child, and destroying
            // the mask removes it after a frame.
            mask.SetTarget(target, true);
            Transform clone = root.transform.GetChild(root.transform.childCount - 1);
            Assert.Equal(target.sizeDelta, ((RectTransform)clone).sizeDelta);
            Object.Destroy(mask);
            StandIn.Frame();
            Assert.True(clone == null);
        }
    }
}
