/*
 * Toggle that, after the normal click handling, plays a common click sound through AppFacade's
 * SoundManager on every pointer click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using LuaFramework;

namespace UnityEngine.UI
{
    public class MyToggle : Toggle
    {
        public override void OnPointerClick(PointerEventData eventData) {
            base.OnPointerClick(eventData);
            SoundManager soundManager = AppFacade.Instance.GetManager<SoundManager>("SoundManager");
            soundManager.PlayEffectSound("common/u_000_001-1", "common", 0);
        }
    }
}
