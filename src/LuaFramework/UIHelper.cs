/*
 * Static helpers that Lua calls to size and place UI objects. The auto-size methods read padding,
 * cell or child sizes and spacing from a layout group. They count only children whose own active
 * flag is on, and they write through SetSize, which leaves the untouched axis as it was. Helpers
 * that take a GameObject return quietly when the component or RectTransform they need is missing.
 * Those that take a Slider or RectTransform directly expect it to be there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LuaFramework {
    /// <summary>
    /// Layout helpers called from Lua: layout group sizes, sliders, dropdowns, positions, anchors
    /// and child visibility.
    /// </summary>
    public class UIHelper {
        public UIHelper() {
        }

        /// <summary>
        /// RectOffset takes left, right, top and bottom in that order, the same order as the
        /// parameters.
        /// </summary>
        public static void FindAndSetGridLayoutGroupPadding(GameObject go, int left, int right, int top, int bottom) {
            GridLayoutGroup grid = go.GetComponent<GridLayoutGroup>();
            if (grid == null) return;
            grid.padding = new RectOffset(left, right, top, bottom);
        }

        public static void FindAndSetGridLayoutGroupCell(GameObject go, Vector2 cellSize) {
            GridLayoutGroup grid = go.GetComponent<GridLayoutGroup>();
            if (grid == null) return;
            grid.cellSize = cellSize;
        }

        /// <summary>
        /// Height that fits the grid's rows of active children: rows of constraintCount cells.
        /// </summary>
        public static void SetGridLayoutGroupAutoHeight(GameObject go) {
            GridLayoutGroup grid = go.GetComponent<GridLayoutGroup>();
            if (grid == null) return;
            // constraintCount is used as the number of cells per row whatever the grid's
            // constraint setting is.
            int lines = Lines(go, grid.constraintCount);
            // Example: 7 active children, constraintCount 3, cell height 100, spacing 10 and
            // vertical padding 20 give 3 rows, and 20 + 300 + 20 = 340.
            float height = grid.padding.vertical + lines * grid.cellSize.y + Mathf.Max(0, lines - 1) * grid.spacing.y;
            SetSize(go, -1, height);
        }

        public static void SetGridLayoutGroupAutoWidth(GameObject go, float x = 0) {
            GridLayoutGroup grid = go.GetComponent<GridLayoutGroup>();
            if (grid == null) return;
            int lines = Lines(go, grid.constraintCount);
            // With no active children lines is 0, and Max keeps the spacing term from going
            // negative, so the width is the padding plus x. With 5 children and a count of 2 there
            // are 3 columns.
            float width = grid.padding.horizontal + lines * grid.cellSize.x + Mathf.Max(0, lines - 1) * grid.spacing.x + x;
            SetSize(go, width, -1);
        }

        public static void SetVerticalLayoutGroupAutoHeight(GameObject go, float x = 0) {
            VerticalLayoutGroup group = go.GetComponent<VerticalLayoutGroup>();
            if (group == null) return;
            // Starts from the vertical padding plus the extra x, then adds each child's height and
            // puts spacing only between children.
            float height = group.padding.vertical + x;
            List<RectTransform> children = ActiveChildren(go);
            for (int i = 0; i < children.Count; i++) {
                // sizeDelta.y is the child's height only when its vertical anchors coincide.
                // Example: padding 10, children 50 and 30, spacing 5 give 10 + 50 + 5 + 30 = 95.
                height += children[i].sizeDelta.y + (i > 0 ? group.spacing : 0);
            }
            SetSize(go, -1, height);
        }

        public static void SetHorizontalLayoutGroupAutoWidth(GameObject go, float x = 0) {
            HorizontalLayoutGroup group = go.GetComponent<HorizontalLayoutGroup>();
            if (group == null) return;
            float width = group.padding.horizontal + x;
            List<RectTransform> children = ActiveChildren(go);
            for (int i = 0; i < children.Count; i++) {
                // The same sum along x: the child widths, plus spacing before every child except
                // the first.
                width += children[i].sizeDelta.x + (i > 0 ? group.spacing : 0);
            }
            SetSize(go, width, -1);
        }

        public static void FindAndSetSliderValue(GameObject go, float value, float min, float max) {
            Slider slider = go.GetComponent<Slider>();
            if (slider == null) return;
            SetSliderValue(slider, value, min, max);
        }

        /// <summary>
        /// The range is set before the value, so the slider clamps the value to the new bounds and
        /// not to the old ones.
        /// </summary>
        public static void SetSliderValue(Slider slider, float value, float min, float max) {
            slider.minValue = min;
            slider.maxValue = max;
            slider.value = value;
        }

        public static float GetSliderCurValue(Slider slider) {
            return slider.value;
        }

        public static float GetSliderMinValue(Slider slider) {
            return slider.minValue;
        }

        public static float GetSliderMaxValue(Slider slider) {
            return slider.maxValue;
        }

        /// <summary>
        /// Replaces the dropdown's options with the '|'-separated items of data.
        /// </summary>
        public static void FindAndSetDropdownData(GameObject go, string data) {
            Dropdown dropdown = go.GetComponent<Dropdown>();
            if (dropdown == null) return;
            dropdown.ClearOptions();
            // Split keeps empty pieces, so "a||b" gives three options with an empty middle one,
            // and an empty string gives one empty option.
            dropdown.AddOptions(new List<string>(data.Split('|')));
        }

        /// <summary>
        /// Moves the object to the parent's origin with no rotation and unit scale, all in local
        /// space.
        /// </summary>
        public static void ResetObjectZero(GameObject go) {
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }

        public static void SetObjLocalScale(GameObject go, float x, float y, float z) {
            go.transform.localScale = new Vector3(x, y, z);
        }

        public static void SetObjAnchoredPosition3D(GameObject go, float x, float y, float z) {
            // A plain Transform has no anchored position, so the cast gives null and nothing
            // changes.
            RectTransform rt = go.transform as RectTransform;
            if (rt == null) return;
            rt.anchoredPosition3D = new Vector3(x, y, z);
        }

        public static void SetObjAnchoredRotation3D(GameObject go, float x, float y, float z) {
            // Writes local Euler angles straight to the Transform; unlike the position setters it
            // needs no RectTransform.
            go.transform.localEulerAngles = new Vector3(x, y, z);
        }

        public static void SetObjAnchoredPositionX(GameObject go, float x) {
            RectTransform rt = go.transform as RectTransform;
            if (rt == null) return;
            // Reads the whole 3D anchored position so that the other two axes keep their values.
            Vector3 p = rt.anchoredPosition3D;
            rt.anchoredPosition3D = new Vector3(x, p.y, p.z);
        }

        public static void SetObjAnchoredPositionY(GameObject go, float y) {
            RectTransform rt = go.transform as RectTransform;
            if (rt == null) return;
            Vector3 p = rt.anchoredPosition3D;
            rt.anchoredPosition3D = new Vector3(p.x, y, p.z);
        }

        public static void SetObjAnchoredPositionZ(GameObject go, float z) {
            RectTransform rt = go.transform as RectTransform;
            if (rt == null) return;
            Vector3 p = rt.anchoredPosition3D;
            rt.anchoredPosition3D = new Vector3(p.x, p.y, z);
        }

        public static void RebuildRecttransformImmediate(Transform tran) {
            RectTransform rt = tran as RectTransform;
            // Lays the object out now, so sizes read right after this call are already up to date.
            if (rt != null) LayoutRebuilder.ForceRebuildLayoutImmediate(rt);
        }

        public static void RebuildRecttransform(Transform tran) {
            RectTransform rt = tran as RectTransform;
            // Only marks the object for the next layout pass, so sizes read in the same frame can
            // still be the old ones.
            if (rt != null) LayoutRebuilder.MarkLayoutForRebuild(rt);
        }

        /// <summary>
        /// Anchors at opposite corners with zero offsets make the edges match the parent's, which
        /// stretches the object over its parent.
        /// </summary>
        public static void SetAnchorCovered(RectTransform rt) {
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.offsetMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;
        }

        /// <summary>
        /// Each of these puts both anchors on one point and leaves the pivot and anchoredPosition
        /// as they are, so the object can move on screen.
        /// </summary>
        public static void SetAnchorTopLeft(RectTransform rt) { SetAnchor(rt, 0, 1); }
        public static void SetAnchorTopRight(RectTransform rt) { SetAnchor(rt, 1, 1); }
        public static void SetAnchorBottomLeft(RectTransform rt) { SetAnchor(rt, 0, 0); }
        public static void SetAnchorBottomRight(RectTransform rt) { SetAnchor(rt, 1, 0); }
        public static void SetAnchorTopCenter(RectTransform rt) { SetAnchor(rt, 0.5f, 1); }
        public static void SetAnchorBottomCenter(RectTransform rt) { SetAnchor(rt, 0.5f, 0); }
        public static void SetAnchorLeftCenter(RectTransform rt) { SetAnchor(rt, 0, 0.5f); }
        public static void SetAnchorRightCenter(RectTransform rt) { SetAnchor(rt, 1, 0.5f); }
        public static void SetAnchorMidCenter(RectTransform rt) { SetAnchor(rt, 0.5f, 0.5f); }

        public static void SetPivot(RectTransform rt, Vector2 pivot) {
            rt.pivot = pivot;
        }

        public static void HideChild(Transform tran) {
            // Only direct children change; grandchildren keep their own flags.
            foreach (Transform child in tran) {
                child.gameObject.SetActive(false);
            }
        }

        public static void ShowChild(Transform tran) {
            foreach (Transform child in tran) {
                child.gameObject.SetActive(true);
            }
        }

        public static void SetObjLastSibling(GameObject go) {
            // In a canvas the last sibling is drawn after, and so above, its siblings.
            go.transform.SetAsLastSibling();
        }

        private static void SetAnchor(RectTransform rt, float x, float y) {
            rt.anchorMin = new Vector2(x, y);
            rt.anchorMax = new Vector2(x, y);
        }

        private static List<RectTransform> ActiveChildren(GameObject go) {
            List<RectTransform> list = new List<RectTransform>();
            foreach (Transform child in go.transform) {
                RectTransform rt = child as RectTransform;
                // activeSelf counts a child whose own flag is on even when the whole group is
                // hidden; children without a RectTransform are skipped.
                if (rt != null && child.gameObject.activeSelf) list.Add(rt);
            }
            return list;
        }

        private static int Lines(GameObject go, int perLine) {
            int count = ActiveChildren(go).Count;
            // A value below 1 becomes 1 so the division cannot be by zero. The next line divides
            // and rounds up, so 7 children at 3 per line give 3.
            perLine = perLine > 1 ? perLine : 1;
            return (count + perLine - 1) / perLine;
        }

        /// <summary>
        /// Sets the RectTransform's width and/or height; -1 keeps the current value.
        /// </summary>
        private static void SetSize(GameObject go, float width, float height) {
            RectTransform rt = go.transform as RectTransform;
            if (rt == null) return;
            // Any negative argument, not just -1, keeps that axis's current sizeDelta.
            rt.sizeDelta = new Vector2(width < 0 ? rt.sizeDelta.x : width, height < 0 ? rt.sizeDelta.y : height);
        }
    }
}
