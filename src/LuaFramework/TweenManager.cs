/*
 * Lets Lua scripts drive DOTween animations on Unity transforms, rect transforms and the alpha of
 * UI Image and Text. Each public tween method builds a tweener for its target and sets it to
 * update on unscaled time. It then turns the integer ease into an Ease value and hands the tweener
 * to TweenLuaFunction. That helper binds the optional Lua start, update and complete callbacks to
 * the tween's events, passing each one the tween's target and disposing each Lua function once it
 * will not be called again. DoKill ends every tween running on a transform.
 */
using DG.Tweening;
using System;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
namespace LuaFramework {
    public class TweenManager : Manager {

        public TweenManager() {
        }

        void Start() { //Awake() 启用对象  Start() 在第一次帧更新之前被调用

        }

        /// <summary>
        /// Tweens the anchored 3D position of a UI element to targetVector3 over duration seconds;
        /// the X and Y variants below move a single anchored axis the same way.
        /// </summary>
        public static void DoMoveAnchorPos3D(RectTransform rect_transform, Vector3 targetVector3, float duration, int ease = 0,
            LuaFunction startFunc = null, LuaFunction updateFunc = null, LuaFunction completeFunc = null) {
            Tweener tweener = rect_transform.DOAnchorPos3D(targetVector3, duration);
            // True makes the tween ignore Time.timeScale, so it still plays when the game is
            // paused or slowed.
            tweener.SetUpdate(true);
            // The int is turned into a string such as "3" and parsed back, and Enum.Parse maps a
            // numeric string to the Ease member with that underlying value; every tween method
            // below repeats this conversion.
            Ease easeType = (Ease)Enum.Parse(typeof(Ease), ease + string.Empty, true);
            tweener.SetEase(easeType);
            TweenLuaFunction(tweener, startFunc, updateFunc, completeFunc);
        }

        public static void DoMoveAnchorPosX(RectTransform transform, float targetX, float duration, int ease = 0,
          LuaFunction startFunc = null, LuaFunction updateFunc = null, LuaFunction completeFunc = null) {
            Tweener tweener = transform.DOAnchorPosX(targetX, duration);
            tweener.SetUpdate(true);
            Ease easeType = (Ease)Enum.Parse(typeof(Ease), ease + string.Empty, true);
            tweener.SetEase(easeType);
            TweenLuaFunction(tweener, startFunc, updateFunc, completeFunc);
        }

        public static void DoMoveAnchorPosY(RectTransform transform, float targetY, float duration, int ease = 0,
         LuaFunction startFunc = null, LuaFunction updateFunc = null, LuaFunction completeFunc = null) {
            Tweener tweener = transform.DOAnchorPosY(targetY, duration);
            tweener.SetUpdate(true);
            Ease easeType = (Ease)Enum.Parse(typeof(Ease), ease + string.Empty, true);
            tweener.SetEase(easeType);
            TweenLuaFunction(tweener, startFunc, updateFunc, completeFunc);
        }

        /// <summary>
        /// Unlike the anchor methods, DoMove, DoMoveX and DoMoveY tween the transform's world-space
        /// position.
        /// </summary>
        public static void DoMove(Transform transForm, Vector3 targetVector3, float duration, int ease = 0,
          LuaFunction startFunc = null, LuaFunction updateFunc = null, LuaFunction completeFunc = null) {
            Tweener tweener = transForm.DOMove(targetVector3, duration);
            tweener.SetUpdate(true);
            Ease easeType = (Ease)Enum.Parse(typeof(Ease), ease + string.Empty, true);
            tweener.SetEase(easeType);
            TweenLuaFunction(tweener, startFunc, updateFunc, completeFunc);
        }

        public static void DoMoveX(Transform transform, float targetX, float duration, int ease = 0,
       LuaFunction startFunc = null, LuaFunction updateFunc = null, LuaFunction completeFunc = null) {
            Tweener tweener = transform.DOMoveX(targetX, duration);
            tweener.SetUpdate(true);
            Ease easeType = (Ease)Enum.Parse(typeof(Ease), ease + string.Empty, true);
            tweener.SetEase(easeType);
            TweenLuaFunction(tweener, startFunc, updateFunc, completeFunc);
        }

        public static void DoMoveY(Transform transform, float targetY, float duration, int ease = 0,
          LuaFunction startFunc = null, LuaFunction updateFunc = null, LuaFunction completeFunc = null) {
            Tweener tweener = transform.DOMoveY(targetY, duration);
            tweener.SetUpdate(true);
            Ease easeType = (Ease)Enum.Parse(typeof(Ease), ease + string.Empty, true);
            tweener.SetEase(easeType);
            TweenLuaFunction(tweener, startFunc, updateFunc, completeFunc);
        }

        public static void DoScale(Transform transForm, Vector3 targetVector3, float duration, int ease = 0,
          LuaFunction startFunc = null, LuaFunction updateFunc = null, LuaFunction completeFunc = null) {
            Tweener tweener = transForm.DOScale(targetVector3, duration);
            tweener.SetUpdate(true);
            Ease easeType = (Ease)Enum.Parse(typeof(Ease), ease + string.Empty, true);
            tweener.SetEase(easeType);
            TweenLuaFunction(tweener, startFunc, updateFunc, completeFunc);
        }

        public static void DoRotate(Transform transForm, Vector3 targetVector3, float duration, int ease = 0,
         LuaFunction startFunc = null, LuaFunction updateFunc = null, LuaFunction completeFunc = null) {
            Tweener tweener = transForm.DORotate(targetVector3, duration);
            tweener.SetUpdate(true);
            Ease easeType = (Ease)Enum.Parse(typeof(Ease), ease + string.Empty, true);
            tweener.SetEase(easeType);
            TweenLuaFunction(tweener, startFunc, updateFunc, completeFunc);
        }

        public static void DoImgFade(Image img, float targetAlpha, float duration, int ease = 0,
         LuaFunction startFunc = null, LuaFunction updateFunc = null, LuaFunction completeFunc = null) {
            // A null Image ends the call before any tween is made, so none of the Lua callbacks
            // runs.
            if (img == null) {
                return;
            }
            Tweener tweener = img.DOFade(targetAlpha, duration);
            tweener.SetUpdate(true);
            Ease easeType = (Ease)Enum.Parse(typeof(Ease), ease + string.Empty, true);
            tweener.SetEase(easeType);
            TweenLuaFunction(tweener, startFunc, updateFunc, completeFunc);
        }

        public static void DoTxtFade(Text txt, float targetAlpha, float duration, int ease = 0,
      LuaFunction startFunc = null, LuaFunction updateFunc = null, LuaFunction completeFunc = null) {
            if (txt == null) {
                return;
            }
            Tweener tweener = txt.DOFade(targetAlpha, duration);
            tweener.SetUpdate(true);
            Ease easeType = (Ease)Enum.Parse(typeof(Ease), ease + string.Empty, true);
            tweener.SetEase(easeType);
            TweenLuaFunction(tweener, startFunc, updateFunc, completeFunc);
        }

        public static void DoKill(Transform rectTransform) {
            // True completes each tween before killing it, so targets jump to their end values and
            // the complete event fires first, along with any Lua complete callback.
            rectTransform.DOKill(true);
        }

        /// <summary>
        /// The lambdas below capture the Lua functions and set them to null after disposal, which
        /// is how each handler knows whether its callback is still live.
        /// </summary>
        private static void TweenLuaFunction(Tweener tweener, LuaFunction startFunc = null, LuaFunction updateFunc = null, LuaFunction completeFunc = null) {
            tweener.OnStart(() => {
                if (startFunc != null) {
                    // tweener.target is the component the tween was created on, so Lua receives
                    // the transform, rect transform, Image or Text. Disposing and nulling right
                    // after the call means a later start event on the same tween neither calls nor
                    // reaches a released function.
                    startFunc.Call(tweener.target);
                    startFunc.Dispose();
                    startFunc = null;
                    Debug.Log("DoTween事件开始");
                }
            });

            // Assigned directly, so this replaces any update handler already on the tweener; it
            // runs on every tween update and keeps updateFunc alive until completion.
            tweener.onUpdate = () => {
                if (updateFunc != null) {
                    updateFunc.Call(tweener.target);
                }
            };

            tweener.onComplete = () => {
                // The update function is released here rather than after each call because it must
                // stay callable on every update until the tween finishes.
                if (updateFunc != null) {
                    updateFunc.Dispose();
                    updateFunc = null;
                }
                if (completeFunc != null) {
                    // Called once with the target, then disposed and cleared so a repeated
                    // complete event does nothing.
                    completeFunc.Call(tweener.target);
                    completeFunc.Dispose();
                    completeFunc = null;
                    Debug.Log("DoTween事件完毕");
                }
            };
        }



    }
}
