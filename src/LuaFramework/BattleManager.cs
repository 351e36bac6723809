/*
 * Runs battle presentation for Lua scripts. It finds the battle and forward cameras by tag and
 * keeps canvas sizing in step with the screen. It loads prefabs through ResManager, places
 * characters, maps, hurt numbers and fight prefabs under those cameras, and drives DOTween moves
 * whose callbacks call back into Lua. Queued character loads run one at a time:
 * LoadCharacterAndCreate appends to loadList, CheckLoadCharacter takes the head and stamps
 * startLoadTime, and the next load starts either from the load callback or from a three-second
 * watchdog in Update. LoadCharacter fills characterCache, which CreateCharacter reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

using Object = UnityEngine.Object;
using DG.Tweening;
using UnityEngine.UI;


namespace LuaFramework
{
    /// <summary>
    /// Awake stores the component in the static Instance field, so the last one to wake is the one
    /// reached through it.
    /// </summary>
    public class BattleManager : Manager
    {
        public static BattleManager Instance;
        /// <summary>
        /// Prefabs keyed by the name passed to LoadCharacter; CreateCharacter instantiates from
        /// here, so a name must be loaded before it is created.
        /// </summary>
        Dictionary<string, GameObject> characterCache = new Dictionary<string, GameObject>();

        /// <summary>
        /// FIFO queue of pending LoadCharacterAndCreate requests; created on first use, consumed
        /// from index 0 by CheckLoadCharacter.
        /// </summary>
        List<CharacaterLoadInfo> loadList;//加载列表

        /// <summary>
        /// Time.time when the current queued load started, or 0 when none is in flight; a non-zero
        /// value makes new requests wait in loadList.
        /// </summary>
        float startLoadTime = 0;

        /// <summary>
        /// Screen size last applied to the canvas scaler; UpdateScreen compares against these to
        /// detect a resize.
        /// </summary>
        float screenH;
        float screenW;
        CanvasScaler scaler;

        #region battle and forward parent
        private Transform battle_parent;
        /// <summary>
        /// Looked up by the BattleCamera tag and cached; while no such object exists it returns
        /// null and searches again on every access.
        /// </summary>
        public Transform BattleParent
        {
            get
            {
                if (battle_parent == null)
                {
                    GameObject bcamera = GameObject.FindWithTag("BattleCamera");
                    if (bcamera != null)
                    {
                        battle_parent = bcamera.transform;
                    }
                }
                return battle_parent;
            }
        }

        Camera battle_camera;

        /// <summary>
        /// Includes BattleParent itself in the search, so the tagged object may carry the Camera
        /// directly; needs a BattleCamera-tagged object, since BattleParent is dereferenced without
        /// a null check.
        /// </summary>
        public Camera GetBattleCamera()
        {
            if (battle_camera == null)
                battle_camera = (Camera)BattleParent.transform.GetComponentInChildren(typeof(Camera));
            return battle_camera;
        }

        private Transform forward_parent;
        public Transform ForwardParent
        {
            get
            {
                if (forward_parent == null)
                {
                    GameObject bcamera = GameObject.FindWithTag("ForwardCamera");
                    if (bcamera != null)
                    {
                        forward_parent = bcamera.transform;
                    }
                }
                return forward_parent;
            }
        }
        /// <summary>
        /// Projects a UI element's world position through the Camera on the ForwardCamera-tagged
        /// object, which must have one.
        /// </summary>
        public Vector3 WorldToScreenPoint(RectTransform rect)
        {
            Camera cam = ForwardParent.GetComponent<Camera>();
            Vector3 v3 = cam.WorldToScreenPoint(rect.position);
            return v3;
        }

        /// <summary>
        /// Camera.ScreenToWorldPoint takes z as the distance in front of the camera, so every
        /// screen point is mapped onto the plane 12.5 units from the battle camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 v3)
        {
            v3.z = 12.5f;
            return GetBattleCamera().ScreenToWorldPoint(v3);
        }

        Transform effectLayer;
        /// <summary>
        /// Created on first call as an empty object on the Battle layer under BattleParent; if it
        /// has been destroyed, Unity's null check makes the next call build a new one.
        /// </summary>
        public Transform GetEffectLayer()
        {
            if(effectLayer == null)
            {
                GameObject el = new GameObject();
                el.name = "effectLayer";
                el.layer = LayerMask.NameToLayer("Battle");

                el.transform.SetParent(BattleParent);
                effectLayer = el.transform;
            }
            return effectLayer;
        }

        /// <summary>
        /// Destroy is deferred to the end of the frame, so childCount does not shrink during the
        /// loop and every child is reached; the layer object itself is kept.
        /// </summary>
        public void DestroyEffect()
        {
            if (effectLayer == null)
                return;

            for (int i = 0; i < effectLayer.childCount; i++)
            {
                UnityEngine.Object.Destroy(effectLayer.GetChild(i).gameObject);
            }
        }

        #endregion


        /// <summary>
        /// Reads the CanvasScaler and Canvas above ForwardParent, so both must exist. The canvas
        /// sorts itself at order 1 regardless of nesting.
        /// </summary>
        void Awake()
        {
            Instance = this;

            scaler = ForwardParent.transform.GetComponentInParent<CanvasScaler>();
            Canvas canvas = ForwardParent.transform.GetComponentInParent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = 1;

            screenW = Screen.width;
            screenH = Screen.height;

            // Forces width matching when Util.GetResolutionRatio returns more than 1; otherwise
            // the scaler keeps its configured match value.
            if (Util.GetResolutionRatio() > 1)
            {
                scaler.matchWidthOrHeight = 0;
            }
            // Canvas size in reference units. With width matching, a 1280-wide reference and a
            // 1920x1080 screen give CanvasWidth 1280 and CanvasHeight 1080*1280/1920 = 720. Any
            // other match value is treated as height matching.
            if (scaler.matchWidthOrHeight == 0)
            {
                Util.CanvasWidth = scaler.referenceResolution.x;
                Util.CanvasHeight = Screen.height * scaler.referenceResolution.x / Screen.width;
            }
            else
            {
                Util.CanvasWidth = Screen.width * scaler.referenceResolution.y / Screen.height;
                Util.CanvasHeight = scaler.referenceResolution.y;
            }

        }

        /// <summary>
        /// Re-sizes the canvas when the screen size changes; it does nothing unless
        /// AppConst.socketType is 1100. Unlike Awake, it sets the match to 1 whenever the ratio is
        /// not above 1.
        /// </summary>
        void UpdateScreen()
        {
            if (AppConst.socketType != 1100)
                return;
            if (screenH != Screen.height || screenW != Screen.width)
            {
                screenH = Screen.height;
                screenW = Screen.width;
                if (Util.GetResolutionRatio() > 1)
                {
                    scaler.matchWidthOrHeight = 0;
                }
                else
                {
                    scaler.matchWidthOrHeight = 1;
                }
                if (scaler.matchWidthOrHeight == 0)
                {
                    Util.CanvasWidth = scaler.referenceResolution.x;
                    Util.CanvasHeight = Screen.height * scaler.referenceResolution.x / Screen.width;
                }
                else
                {
                    Util.CanvasWidth = Screen.width * scaler.referenceResolution.y / Screen.height;
                    Util.CanvasHeight = scaler.referenceResolution.y;
                }
                Debug.Log(Screen.width + "_" + Screen.height +"_"+ scaler.referenceResolution.x+ "_" + scaler.referenceResolution.y);
                // After recomputing, it notifies the StartLoading screen, if present, and queues
                // network event 20000009 with an empty payload.
                if (StartLoading.Instance != null)
                {
                    StartLoading.Instance.UpdateScreen();
                }
                NetworkManager.AddEvent(20000009, string.Empty);
            }
        }

        #region character
        /// <summary>
        /// Bundle name is the lowercased name plus ".unity3d"; the asset name keeps its case. The
        /// request only starts now if no queued load is in flight; otherwise it waits its turn.
        /// </summary>
        public void LoadCharacterAndCreate(string name, LuaFunction func = null,LuaTable luat = null)
        {
            if (loadList == null)
            {
                loadList = new List<CharacaterLoadInfo>();
            }

            string assetName = name;
            string abName = name.ToLower() + ".unity3d";

            CharacaterLoadInfo info = new CharacaterLoadInfo(abName, assetName, func, luat);
            loadList.Add(info);

            if (startLoadTime > 0)
            {
                return;
            }
            CheckLoadCharacter();
        }

        /// <summary>
        /// Loads without the queue. The first prefab stored for a name wins; later loads of the
        /// same name leave the cache unchanged but still call func, with no arguments.
        /// </summary>
        public void LoadCharacter(string name, LuaFunction func = null)
        {
            string assetName = name;
            string abName = name.ToLower() + ".unity3d";
            ResManager.LoadPrefab(abName, assetName, delegate (UnityEngine.Object[] objs)
            {
                if (objs.Length == 0) return;
                if (!characterCache.ContainsKey(name))
                    characterCache.Add(name, objs[0] as GameObject);

                if (func != null)
                {
                    func.Call();
                }
            });
        }

        /// <summary>
        /// The next queued load is started before this result is examined, so the queue advances
        /// even when the load returns nothing.
        /// </summary>
        public void StartLoadCharacter(CharacaterLoadInfo info)
        {
            ResManager.LoadPrefab(info.abName, info.assetName, delegate (UnityEngine.Object[] objs)
            {
                startLoadTime = 0;
                CheckLoadCharacter();
                if (objs == null || objs.Length == 0) return;

                GameObject tmp = objs[0] as GameObject;
                if (tmp == null)
                    return;
                // Adds AnimationEvent to the loaded object itself, not to an instance made here,
                // so it is added at most once per loaded object.
                AnimationEvent aen = tmp.GetComponent<AnimationEvent>();
                if (aen == null)
                {
                    tmp.AddComponent<AnimationEvent>();
                }
                GameObject head = Util.Child(tmp, "HeadPoint");
                GameObject waist = Util.Child(tmp, "WaistPoint");
                GameObject foot = Util.Child(tmp, "OrigPoint");

                // Lua receives the loaded prefab object, not an instance, plus the table given at
                // request time.
                if (info.luaF != null)
                {
                    info.luaF.Call(tmp, info.luaTab);
                }
            });
        }

        /// <summary>
        /// Dequeues one request and marks it in flight; with an empty or missing queue it leaves
        /// startLoadTime unchanged.
        /// </summary>
        public void CheckLoadCharacter()
        {
            if (loadList != null && loadList.Count > 0)
            {
                CharacaterLoadInfo firstInfo = loadList[0];
                loadList.Remove(firstInfo);
                startLoadTime = Time.time;

                StartLoadCharacter(firstInfo);
            }
        }

        /// <summary>
        /// Starts the load after half a second; it bypasses CheckLoadCharacter, so startLoadTime is
        /// not stamped.
        /// </summary>
        IEnumerator YieldLoadCharacter(CharacaterLoadInfo info)
        {
            yield return new WaitForSeconds(0.5f);
            StartLoadCharacter(info);

        }


        /// <summary>
        /// Instances go under BattleParent at local z 100, with the whole hierarchy on the Battle
        /// layer and shaders refreshed through Util.
        /// </summary>
        public GameObject CreateCharacter(string name)
        {
            GameObject cache = characterCache[name];
            if (cache == null)
            {
                return null;
            }
            GameObject tmp = Object.Instantiate(cache);
            tmp.name = name;
            tmp.transform.SetParent(BattleParent.transform);
            tmp.transform.localPosition = new Vector3(0, 0, 100f);
            Util.SetChildLayer(tmp, "Battle");
            Util.RefreshModelShader(tmp);
            return tmp;
        }

        /// <summary>
        /// Destroys only the instance; the cached prefab in characterCache stays.
        /// </summary>
        public void DisposeCharacter(string name, GameObject character)
        {
            if (character != null)
            {
                Object.Destroy(character);
            }
        }
        #endregion

        #region FrontMap
        /// <summary>
        /// For map_id "12" the asset is "front12" in bundle "front12.unity3d". The instance goes
        /// under ForwardParent at local z 1; only its root is set to the UI layer.
        /// </summary>
        public void CreateFrontMap(string map_id, LuaFunction func = null)
        {
            string assetName = "front" + map_id;
            string abName = assetName.ToLower() + ".unity3d";
            // Skips loading when BattleParent already has a child with this component's name; the
            // map's own asset name is not what is searched.
            if (BattleParent.Find(name) != null)
            {
                return;
            }
            ResManager.LoadPrefab(abName, assetName, delegate (UnityEngine.Object[] objs)
            {
                if (objs.Length == 0) return;

                GameObject tmp = objs[0] as GameObject;
                if (tmp == null)
                    return;
                GameObject go = Object.Instantiate(tmp);
                go.name = assetName;
                go.layer = LayerMask.NameToLayer("UI");
                go.transform.SetParent(this.BattleManager.ForwardParent);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(0, 0, 1);

                if (func != null)
                {
                    func.Call(go);
                }
            });
        }

        #endregion

        #region CenterMap
        /// <summary>
        /// Same as CreateFrontMap, with a "center" prefix, and the instance is placed under
        /// PanelManager.MapLayer.
        /// </summary>
        public void CreateCenterMap(string map_id, LuaFunction func = null)
        {
            string assetName = "center" + map_id;
            string abName = assetName.ToLower() + ".unity3d";
            if (BattleParent.Find(name) != null)
            {
                return;
            }
            ResManager.LoadPrefab(abName, assetName, delegate (UnityEngine.Object[] objs)
            {
                if (objs.Length == 0) return;

                GameObject tmp = objs[0] as GameObject;
                if (tmp == null)
                    return;
                GameObject go = Object.Instantiate(tmp);
                go.name = assetName;
                go.layer = LayerMask.NameToLayer("UI");
                go.transform.SetParent(this.PanelManager.MapLayer);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(0, 0, 1);

                if (func != null)
                {
                    func.Call(go);
                }
            });
        }
        #endregion

        public void DisposeMap(string name, GameObject map)
        {
            if (map != null)
            {
                Object.Destroy(map);
            }
        }

        /// <summary>
        /// Picks the prefab from common.unity3d by type: 0 common, 1 aimed, 2 crit, 3 heal, 4 buff;
        /// any other type leaves the asset name empty.
        /// </summary>
        public void CreateHurtTxt(string content, int type = 0, LuaFunction func = null, LuaTable luaT = null)
        {
            string assetName = string.Empty;
            if (type == 0)
                assetName = "CommonHurtNum";
            else if (type == 1)
                assetName = "AimedHurtNum";
            else if (type == 2)
                assetName = "CritNum";
            else if (type == 3)
                assetName = "AddHpNum";
            else if (type == 4)
                assetName = "BuffTxt";



            string abName = "common.unity3d";
            ResManager.LoadPrefab(abName, assetName, delegate (UnityEngine.Object[] objs)
            {
                if (objs.Length == 0) return;

                GameObject tmp = objs[0] as GameObject;
                // Nothing is created when luaT is null, so callers must pass a table even when
                // they only want the object.
                if (tmp == null || luaT == null)
                    return;
                GameObject go = Object.Instantiate(tmp);
                go.name = assetName;
                // The prefab root must carry a Text component; only the root gets the Forward
                // layer.
                Text text = go.GetComponent<Text>();
                text.text = content;
                go.layer = LayerMask.NameToLayer("Forward");
                go.transform.SetParent(ForwardParent);
                go.transform.localScale = Vector3.one;
                if (func != null && luaT != null)
                {
                    func.Call(go, luaT);
                }
            });
        }

        /// <summary>
        /// abName gets ".unity3d" appended without lowercasing, unlike the other loaders. A prefab
        /// already held by ResManager.GetPrefab is used synchronously; otherwise it is loaded and
        /// handled in the callback.
        /// </summary>
        public void CreateFightPrefab(string assetName, string abName, LuaFunction func = null, LuaTable luaT = null)
        {
            Action<GameObject> OnComplete = delegate(GameObject prefab)
            {
                GameObject effect = Object.Instantiate(prefab);
                effect.name = assetName;
                effect.transform.SetParent(ForwardParent);
                Util.SetChildLayer(effect, "Forward");
                Util.RefreshTextFont(effect);
                effect.transform.localScale = Vector3.one;
                // Centres the instance in x and y under ForwardParent but keeps the prefab's own
                // z.
                effect.transform.localPosition = new Vector3(0, 0, effect.transform.localPosition.z);

                if (func != null)
                {
                    func.Call(effect, luaT);
                }
                // func is disposed after its one call, so each LuaFunction passed here serves a
                // single spawn.
                if (func != null)
                {
                    func.Dispose();
                }
            };
            abName += ".unity3d";
            GameObject prefabTem = ResManager.GetPrefab(abName, assetName);
            if (prefabTem != null)
            {
               
                OnComplete(prefabTem);
                return;
            }
            ResManager.LoadPrefab(abName, assetName, delegate (UnityEngine.Object[] objs)
            {
                if (objs.Length == 0) return;
                GameObject prefab = objs[0] as GameObject;
                if (prefab == null)
                    return;
                OnComplete(prefab);


            });
        }
        #region move
        /// <summary>
        /// SetUpdate(true) makes the tween run on unscaled time, so it keeps moving when
        /// Time.timeScale is 0. Assigning onUpdate and onComplete replaces any callbacks already on
        /// the tweener.
        /// </summary>
        public void DoMove(Transform transForm, Vector3 targetVector3, float duration,int ease = 0, LuaFunction startFunc = null, LuaFunction updateFunc = null, LuaFunction completeFunc = null, LuaTable luaTable = null)
        {
            Tweener v = transForm.DOMove(targetVector3, duration);
            v.SetUpdate(true);
            // The int is turned into its digit string and parsed back, so ease 1 becomes the Ease
            // member with value 1.
            Ease easeType = (Ease)Enum.Parse(typeof(Ease), ease + string.Empty, true);
            v.SetEase(easeType);
            v.OnStart(() =>
            {
                if (startFunc != null)
                {
                    startFunc.Call(luaTable);
                }
            });
            v.onUpdate = () =>
            {
                if (updateFunc != null)
                {
                    updateFunc.Call(luaTable);
                }
            };
            v.onComplete = () =>
            {
                if (completeFunc != null)
                {
                    completeFunc.Call(transForm.gameObject, luaTable);
                }
            };
        }

        /// <summary>
        /// Like DoMove but with only a completion callback, which receives the moved object and
        /// both source and target tables.
        /// </summary>
        public void ShootEffectMove(Transform transForm, Vector3 targetVector3, float duration, int ease = 0, LuaFunction completeFunc = null, LuaTable source = null, LuaTable target = null)
        {
            Tweener v = transForm.DOMove(targetVector3, duration);
            v.SetUpdate(true);
            Ease easeType = (Ease)Enum.Parse(typeof(Ease), ease + string.Empty, true);
            v.SetEase(easeType);
            v.onComplete = () =>
            {
                if (completeFunc != null)
                {
                    completeFunc.Call(transForm.gameObject, source, target);
                }
            };
        }

        /// <summary>
        /// Animation timeline on scaled time: scale 3 to 1 and alpha 0 to 1 over 0.13s, then from
        /// 0.5s a 70-unit local rise over 0.26s, and from 0.53s a fade to 0 over 0.23s. The rise
        /// and the fade both end at 0.76s.
        /// </summary>
        public void DoHurtTxtMove(GameObject go, Vector3 targetVector3, Vector3 targetScale, float duration, int ease = 0, LuaFunction startFunc = null, LuaFunction updateFunc = null, LuaFunction completeFunc = null, LuaTable luaTable = null)
        {
            Text text = go.GetComponent<Text>();
            // Each text gets its own material copy, so fading its alpha does not change other
            // texts that share the original material.
            text.material = new Material(text.material);
            Material mt = text.material;
            mt.color = new Color(text.color.r, text.color.g, text.color.b, 0);

            Transform transForm = go.transform;
            transForm.localScale = new Vector3(3, 3, 3);
            Tweener v = transForm.DOScale(new Vector3(1, 1, 1), 0.13f);
    
            Tweener v2 = transForm.DOLocalMoveY(transForm.localPosition.y + 70,0.26f);
            v2.SetDelay(0.5f);
            Color c = new Color(text.color.r, text.color.g, text.color.b, 1);
            Tweener v3 = mt.DOColor(c, 0.13f);


            Color c2 = new Color(text.color.r, text.color.g, text.color.b, 0);
            Tweener v4 = mt.DOColor(c2, 0.23f);
            v4.SetDelay(0.53f);
            
            Ease easeType = (Ease)Enum.Parse(typeof(Ease), ease + string.Empty, true);
            

            // The object and its material copy are destroyed when the rise finishes, before Lua's
            // completion callback runs.
            v2.onComplete = () =>
            {
                if (go != null)
                {
                    UnityEngine.Object.Destroy(go);
                }
                UnityEngine.Object.Destroy(mt);
                if (completeFunc != null)
                {
                    completeFunc.Call(luaTable);
                }
            };
        }

        /// <summary>
        /// Plays the same timeline as DoHurtTxtMove but destroys nothing: the object is handed back
        /// to Lua with the table, and the material copy is left on it.
        /// </summary>
        public void DoHurtTxtMove2(GameObject go, Vector3 targetVector3, Vector3 targetScale, float duration, int ease = 0, LuaFunction startFunc = null, LuaFunction updateFunc = null, LuaFunction completeFunc = null, LuaTable luaTable = null)
        {
            Text text = go.GetComponent<Text>();
            text.material = new Material(text.material);
            Material mt = text.material;
            mt.color = new Color(text.color.r, text.color.g, text.color.b, 0);

            Transform transForm = go.transform;
            transForm.localScale = new Vector3(3, 3, 3);
            Tweener v = transForm.DOScale(new Vector3(1, 1, 1), 0.13f);

            Tweener v2 = transForm.DOLocalMoveY(transForm.localPosition.y + 70, 0.26f);
            v2.SetDelay(0.5f);
            Color c = new Color(text.color.r, text.color.g, text.color.b, 1);
            Tweener v3 = mt.DOColor(c, 0.13f);


            Color c2 = new Color(text.color.r, text.color.g, text.color.b, 0);
            Tweener v4 = mt.DOColor(c2, 0.23f);
            v4.SetDelay(0.53f);

            Ease easeType = (Ease)Enum.Parse(typeof(Ease), ease + string.Empty, true);


            v2.onComplete = () =>
            {
                if (completeFunc != null)
                {
                    completeFunc.Call(luaTable,go);
                }

            };
        }
        #endregion

        /// <summary>
        /// Watchdog: if a queued load has not called back within 3 seconds, the next request is
        /// started anyway; a late callback from the stalled load still runs.
        /// </summary>
        void Update()
        {
            if (startLoadTime > 0 && Time.time - startLoadTime > 3)
            {
                Debug.Log("CheckLoadCharacter by update");
                startLoadTime = 0;
                CheckLoadCharacter();
            }

            UpdateScreen();
        }

        /// <summary>
        /// Walks children from the end so indices stay valid. Children named "Load" or "SystemTips"
        /// survive.
        /// </summary>
        public void ClearChild()
        {
            if (ForwardParent != null)
            {
                for (int i = ForwardParent.childCount - 1; i >= 0; i--)
                {
                    GameObject tmpGO = ForwardParent.GetChild(i).gameObject;
                    if (tmpGO.name != "Load" && tmpGO.name != "SystemTips")
                        Object.Destroy(tmpGO);
                }

            }
            // Passes ForwardParent's parent, or null when the forward camera is missing, to
            // Util.ClearChild along with the tag name; the same is done for BattleParent.
            Util.ClearChild(ForwardParent != null ? ForwardParent.parent : null, "ForwardCamera");
            Util.ClearChild(BattleParent, "BattleCamera");


        }
    }
}
