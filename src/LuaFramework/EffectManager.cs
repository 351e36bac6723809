/*
 * Loads effect prefabs through ResManager, makes the requested number of copies, attaches a
 * ResGCBehaviour carrying the bundle name to each, and hands the array to a Lua function.
 * CreateEffect targets the battle effect layer. CreateUIEffect parents the copies under a UI
 * object, matches its layer and sorting, and scales particle size to the canvas height. The
 * remaining helpers adjust particle systems on an instance. DisposeEffect destroys an instance and
 * asks ResManager to unload its bundle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Object = UnityEngine.Object;

namespace LuaFramework
{
    public class EffectManager : Manager
    {
        public EffectManager()
        {
               
        }

        /// <summary>
        /// An empty assetName falls back to abName, and the bundle name is lowercased with
        /// ".unity3d" appended. Nothing is instantiated when luaFun is null or the battle effect
        /// layer is inactive. The copies are not parented here; the layer is only checked.
        /// </summary>
        public void CreateEffect(string abName, string assetName, LuaInterface.LuaFunction luaFun = null, LuaInterface.LuaTable luat = null, int count = 1)
        {
            if (string.IsNullOrEmpty(assetName))
                assetName = abName;
            abName = abName.ToLower() + ".unity3d";

            ResManager.LoadPrefab(abName, assetName, delegate (UnityEngine.Object[] objs)
            {
                if (objs == null || objs.Length == 0) return;

                GameObject tmp = objs[0] as GameObject;
                if (tmp == null || luaFun == null)
                    return;
                Transform effLayer = this.BattleManager.GetEffectLayer();
                if (!effLayer.gameObject.activeSelf)
                    return;

                // With count 0 the Lua function still gets called, with an empty array.
                var objsList = new GameObject[count];


                for (int i = 0; i < count; i++)
                {
                    GameObject effect = Object.Instantiate(tmp);
                    effect.name = assetName;

                    AnimtorTimeCtrl at = effect.GetComponent<AnimtorTimeCtrl>();
                    // Effects without AnimtorTimeCtrl get ParticleAutoDestruction; those with it
                    // are left to that component.
                    if (at == null)
                    {
                        effect.AddComponent<Bases.ParticleAutoDestruction>();
                    }
                    ResGCBehaviour rescomponent = effect.AddComponent<ResGCBehaviour>();
                    rescomponent.abName = abName;
                    Util.SetChildLayer(effect, "Battle");

                    Util.RefreshShader(effect);

                    objsList[i] = effect;
                }


                if (luaFun != null)
                {
                    if (luat != null)
                        luaFun.Call(objsList, luat);
                    else
                        luaFun.Call(objsList);
                }
            });
        }

        /// <summary>
        /// Unlike CreateEffect, this instantiates even without luaFun, and it calls luaFun even
        /// when luat is null.
        /// </summary>
        public void CreateUIEffect(string name, GameObject parent, LuaInterface.LuaFunction luaFun = null, LuaInterface.LuaTable luat = null, int count = 1)
        {
            string assetName = name;
            string abName = name.ToLower() + ".unity3d";
            ResManager.LoadPrefab(abName, assetName, delegate (UnityEngine.Object[] objs)
            {
                if (objs == null || objs.Length == 0) 
                    return;

                var tmp = objs[0] as GameObject;
                if (tmp == null)
                    return;

                var objsList = new GameObject[count];

                for (int i = 0; i < count; i++)
                {
                    var effect = Object.Instantiate(tmp);
                    effect.name = assetName;

                    // UVTextureAnimator is searched in children too, so any child carrying it
                    // skips ParticleAutoDestruction.
                    var at = effect.GetComponentInChildren<UVTextureAnimator>();
                    if (at == null)
                    {
                        effect.AddComponent<Bases.ParticleAutoDestruction>();
                    }

                    var res = effect.AddComponent<ResGCBehaviour>();
                    res.abName = abName;

                    if (parent != null)
                    {
                        Util.SetChildLayer(effect, LayerMask.LayerToName(parent.layer));
                        effect.transform.SetParent(parent.transform);

                        // Particle renderers get sorting order 4 under a Forward parent and 2
                        // under a UI parent; other layers keep the prefab's order.
                        if (LayerMask.LayerToName(parent.layer) == "Forward")
                        {
                            SetParticleSystemSortLayer(effect, 4);
                        }
                        else if (LayerMask.LayerToName(parent.layer) == "UI")
                        {
                            SetParticleSystemSortLayer(effect, 2);
                        }
                    }
                    effect.transform.localScale = new Vector3(1, 1, 1);

                    Util.RefreshShader(effect);

                    // If AppConst.GAME_HEIGHT were 720 and Util.CanvasHeight 960, the rate would
                    // be 0.75 and start sizes would shrink to three quarters.
                    float adaptationRate = AppConst.GAME_HEIGHT / Util.CanvasHeight;
                    ResetSize(effect, adaptationRate);

                    objsList[i] = effect;
                }

                if (luaFun != null)
                {
                    luaFun.Call(objsList, luat);
                }


            });
        }

        /// <summary>
        /// Sets sortingOrder, not the sorting layer. A renderer under nested systems is visited
        /// once per ancestor system and gets the same value each time.
        /// </summary>
        public void SetParticleSystemSortLayer(GameObject go, int layer)
        {
            var pss = go.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < pss.Length; i++)
            {
                var rs = pss[i].GetComponentsInChildren<ParticleSystemRenderer>();
                for (int j = 0; j < rs.Length; j++)
                {
                    rs[j].sortingOrder = layer;
                }
            }
        }

        public void ResetSpeed(GameObject go, float speed)
        {
            var pss = go.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < pss.Length; i++)
            {
                // The value goes to ParticleSystem.Simulate as seconds; with default arguments
                // each system is restarted, advanced that far and left paused, children included.
                pss[i].Simulate(speed);
            }
        }

        public void ResetSize(GameObject go, float t)
        {
            var pss = go.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < pss.Length; i++)
            {
                // MinMaxCurve is a struct, so the scaled copy must be written back to startSize.
                // Only constant and constantMin are multiplied, for example 2 × 0.75 = 1.5;
                // constantMax and curve-based sizes are unchanged.
                var main = pss[i].main;
                ParticleSystem.MinMaxCurve curve = main.startSize;
                curve.constant = curve.constant * t;
                curve.constantMin = curve.constantMin * t;
                main.startSize = curve;

            }
        }

        public void DisposeEffect(string name ,  GameObject effect)
        {
            if(effect != null)
            {
                Object.Destroy(effect);
            }
            
            // The bundle name is rebuilt as lowercase name plus ".unity3d", so name must be the
            // same value given to CreateUIEffect, or the raw abName given to CreateEffect.
            string abName = name.ToLower() + ".unity3d";
            ResManager.UnloadAssetBundle(abName, false);
        }
    }
}
