/*
 * Draws a full-rect colored overlay with a rectangular hole around a target RectTransform, and
 * lets pointer events through only inside the target. SetTarget picks the target, or a sibling
 * placeholder that copies its layout, and calls _RefreshView. That method measures the target in
 * this object's local space, stores the bounds through _SetTarget and moves _maskImg over the
 * hole. OnPopulateMesh builds the framed mesh from the stored bounds. Awake must run before
 * SetTarget so that _cacheTrans is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace LuaFramework
{
	public class MaskImage : MaskableGraphic, ICanvasRaycastFilter
	{
		#region editor define

		[SerializeField]
		private RectTransform _target;

		public Image _maskImg;
		#endregion

		#region public variable	

		/// <summary>
		/// Padding added on each side of the target, both to the hole and to _maskImg's size.
		/// </summary>
		public float offsetX = 10f;
		public float offsetY = 10f;
		#endregion

		#region private variable

		private Transform _cacheTrans;

		private Vector3 _targetMin = Vector3.zero;
		private Vector3 _targetMax = Vector3.zero;
		private Vector3 _tarCenter = Vector3.zero;
		private Vector3 _tarSize = Vector2.zero;

		/// <summary>
		/// Set by SetTarget and cleared by the first _RefreshView, so each SetTarget yields exactly
		/// one measurement.
		/// </summary>
		private bool _canRefresh = true;

		/// <summary>
		/// Placeholder owned by this component; it is replaced on each replacing SetTarget and
		/// destroyed in OnDestroy.
		/// </summary>
		private GameObject clone=null;
		#endregion
	
		public void SetTarget (RectTransform target, bool replaceTarget)
		{
			_canRefresh = true;
			if (replaceTarget) {
				if (clone != null) {
					GameObject.Destroy (clone);
					clone = null;
				}
				// The placeholder copies only anchors, pivot, position and size, so it occupies
				// the target's rect without its children or graphics.
				this.clone = new GameObject ();
				clone.transform.SetParent (target.parent, false);
				this._target = clone.AddComponent<RectTransform> ();
				this._target.anchorMin = target.anchorMin;
				this._target.anchorMax = target.anchorMax;
				this._target.pivot = target.pivot;
				this._target.anchoredPosition3D = new Vector3 (target.anchoredPosition3D.x, target.anchoredPosition3D.y, target.anchoredPosition3D.z);
				this._target.sizeDelta = new Vector2 (target.sizeDelta.x, target.sizeDelta.y);
			} else {
				this._target = target;
			}

			this._tarSize = _target.sizeDelta;
			_RefreshView ();
		}

		private void _SetTarget (Vector3 tarMin, Vector3 tarMax, Vector3 tarCenter, Vector3 tarSize)
		{
			// Unchanged bounds and size skip the mesh rebuild.
			if (tarMin == _targetMin && tarMax == _targetMax && tarSize == _tarSize)
				return;

			_targetMin = tarMin;
			_targetMax = tarMax;
			_tarCenter = tarCenter;
			_tarSize = tarSize;

			SetAllDirty ();
		}

		private void _RefreshView ()
		{
			if (!_canRefresh) {
				return;
			}
			this._canRefresh = false;

			if (null == _target) {
				_SetTarget (Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero);
				// Needed because _SetTarget returns early when the stored values are already zero,
				// which would leave no rebuild.
				SetAllDirty ();
				return; 
			}

			// Bounds are in _cacheTrans's local space, the same space OnPopulateMesh draws in.
			var bounds = RectTransformUtility.CalculateRelativeRectTransformBounds (_cacheTrans, _target);

			_SetTarget (bounds.min, bounds.max, bounds.center, bounds.size);
			if (_maskImg) {
				_maskImg.rectTransform.anchoredPosition3D = this._tarCenter;
				// For example, a 100x40 target with offsets of 10 gives a 120x60 mask image.
				_maskImg.rectTransform.sizeDelta = new Vector2 (_tarSize.x + 2f * offsetX, _tarSize.y + 2f * offsetY);
			}
		}

		protected override void OnPopulateMesh (VertexHelper vh)
		{
			// Zero bounds mean there is no target, so the base class draws the plain rect.
			if (_targetMin == Vector3.zero && _targetMax == Vector3.zero) {
				base.OnPopulateMesh (vh);
				return;
			}
			vh.Clear ();
			UIVertex vertex = UIVertex.simpleVert;
			vertex.color = color;

			// get offset and scale parameter
			Vector2 pivot = rectTransform.pivot;
			Rect rect = rectTransform.rect;
			// Rect edges relative to the pivot; for example, width 200 with pivot x 0.5 gives left
			// -100 and right 100.
			float raLeft = -pivot.x * rect.width;
			float raBottom = -pivot.y * rect.height;
			float raRight = (1f - pivot.x) * rect.width;
			float raTop = (1f - pivot.y) * rect.height;

			// first should be bg
			vertex.position = new Vector3 (raLeft, raTop);
			vh.AddVert (vertex);
			vertex.position = new Vector3 (raRight, raTop);
			vh.AddVert (vertex);
			vertex.position = new Vector3 (raRight, raBottom);
			vh.AddVert (vertex);
			vertex.position = new Vector3 (raLeft, raBottom);
			vh.AddVert (vertex);

			// Vertices 0-3 are the outer corners and 4-7 the padded hole corners, each ordered
			// top-left, top-right, bottom-right, bottom-left.
			vertex.position = new Vector3 (_targetMin.x - offsetX, _targetMax.y + offsetY);
			vh.AddVert (vertex);
			vertex.position = new Vector3 (_targetMax.x + offsetX, _targetMax.y + offsetY);
			vh.AddVert (vertex);
			vertex.position = new Vector3 (_targetMax.x + offsetX, _targetMin.y - offsetY);
			vh.AddVert (vertex);
			vertex.position = new Vector3 (_targetMin.x - offsetX, _targetMin.y - offsetY);
			vh.AddVert (vertex);

			// The eight triangles join each outer edge to the matching inner edge, forming a frame
			// and leaving the hole undrawn.
			vh.AddTriangle (4, 0, 1);
			vh.AddTriangle (4, 1, 5);
			vh.AddTriangle (5, 1, 2);
			vh.AddTriangle (5, 2, 6);
			vh.AddTriangle (6, 2, 3);
			vh.AddTriangle (6, 3, 7);
			vh.AddTriangle (7, 3, 0);
			vh.AddTriangle (7, 0, 4);
		}

		bool ICanvasRaycastFilter.IsRaycastLocationValid (Vector2 screenPos, Camera eventCamera)
		{
			// Without a target the whole rect blocks; otherwise points inside the target are
			// rejected so they reach what lies beneath.
			if (null == _target)
				return true;

			return !RectTransformUtility.RectangleContainsScreenPoint (_target, screenPos, eventCamera);
		}

		protected override void Awake ()
		{
			base.Awake ();
			_cacheTrans = GetComponent<RectTransform> ();
			// Throws if there is no child named MaskImage carrying an Image.
			if (_maskImg == null) {
				_maskImg = transform.Find ("MaskImage").GetComponent<Image> ();
			}
		}

		protected override void OnDestroy ()
		{
			// The clone is parented beside the target, not under this object, so it has to be
			// destroyed here.
			if (clone != null) {
				GameObject.Destroy (clone);
				clone = null;
			}
		}
	}
}
