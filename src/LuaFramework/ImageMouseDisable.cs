/*
 * An Image that rejects every raycast, letting clicks pass through.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LuaFramework
{
	public class ImageMouseDisable : Image
	{
		public override bool IsRaycastLocationValid (Vector2 screenPoint, Camera eventCamera)
		{
			return false;
		}
	}
}
