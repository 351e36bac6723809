/*
 * Copies packaged files from the app content path to the writable data path, at most eight at a
 * time, then starts the resource update. StartExtracter stores the list in a static field and
 * spawns a GameObject whose Start builds the queue. Each frame, Update moves jobs from
 * wait_extracts to running_extracts, saves finished ones and reports progress. Update stops for
 * good once isComplete or isError is set. A full disk sets isError, so in that case the resource
 * update never starts.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LuaFramework
{
    class AndroidExtractHelper : MonoBehaviour
    {
        /// <summary>
        /// Static so that the new component's Start can read the list passed to StartExtracter.
        /// </summary>
        static string[] files;
        List<ExtractInfo> wait_extracts;
        List<ExtractInfo> running_extracts;
        int total;
        int extractCount;
        bool isComplete;
        bool isError = false;
        public static void StartExtracter(string[] files)
        {
            AndroidExtractHelper.files = files;
            GameObject obj = new GameObject();
            obj.name = "AndroidExtractHelper";
            obj.transform.SetParent(GameManager.Instance.transform.parent);
            obj.AddComponent<AndroidExtractHelper>();
        }
        void Start()
        {
            DoExtracter(files);
        }

        void DoExtracter(string[] files)
        {

            string outPath = Util.DataPath;
            string inPath = Util.AppContentPath();
            wait_extracts = new List<ExtractInfo>();
            running_extracts = new List<ExtractInfo>();
            foreach (var file in files)
            {
                // Only the part before the first '|' is used, as a path relative to both roots.
                string[] fs = file.Split('|');
                string f = fs[0];

                // For socket types 4 and 1011, paths containing 3dmodel/, music/ or effect/ are
                // not copied.
                if ((AppConst.socketType == 4 || AppConst.socketType == 1011) &&
                    (f.IndexOf("3dmodel/") >= 0 || f.IndexOf("music/") >= 0 || f.IndexOf("effect/") >= 0))
                    continue;
                ExtractInfo info = new ExtractInfo();
                info.infile = inPath + f;
                info.outfile = outPath + f;
                wait_extracts.Add(info);
            }
            total = wait_extracts.Count;
        }

        IEnumerator ExtractComplete()
        {
            isComplete = true;
            yield return new WaitForSeconds(0.1f);
            GameManager.Instance.StartUpdateResource();
        }

        public void SaveFile(ExtractInfo info)
        {
            try
            {
                File.WriteAllBytes(info.outfile, info.www.bytes);
            }
            catch (System.Exception e)
            {
                Debug.LogError(info.outfile + "_" + e.Message);
                // Only a message containing "Disk full" stops extraction; other write errors are
                // just logged, and the file still counts as done.
                if (e.Message.IndexOf("Disk full") >= 0)
                {
                    if (!isError)
                    {
                        StartLoading.Instance.ClientDisable("Disk is full,Please Clear Disk");
                    }
                    isError = true;
                }
            }
        }

        void Update()
        {
            if (isComplete || isError)
                return;

            // With an empty list this fires on the first Update and returns before the progress
            // division below, so a zero total is never divided by.
            if (running_extracts.Count == 0 && wait_extracts.Count == 0)
            {
                StartCoroutine(ExtractComplete());
                return;
            }
            // Refills up to eight running jobs; e.g. with 20 queued, the first frame starts 8 and
            // leaves 12 waiting.
            while (running_extracts.Count < 8 && wait_extracts.Count > 0)
            {
                ExtractInfo info = wait_extracts[0];
                running_extracts.Add(info);
                wait_extracts.Remove(info);
                info.StartExtract();
            }

            for (int i = 0; i < running_extracts.Count; i++)
            {
                ExtractInfo info = running_extracts[i];

                // A failed read is dropped without writing anything, but it still counts toward
                // progress.
                if (!string.IsNullOrEmpty(info.www.error))
                {
                    info.www.Dispose();
                    running_extracts.Remove(info);
                    // Removing the current item shifts the rest left, so i steps back to visit the
                    // next one.
                    i--;
                    extractCount++;
                    continue;
                }

                if (info.www.isDone)
                {
                    string dir = Path.GetDirectoryName(info.outfile);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    if (File.Exists(info.outfile))
                        File.Delete(info.outfile);
                    SaveFile(info);
                    info.www.Dispose();

                    i--;
                    extractCount++;
                    running_extracts.Remove(info);
                }
            }
            // Float math happens before the cast; e.g. 5 of 20 done gives 25.
            int progress = (int)(100f * extractCount / total);
            StartLoading.Instance.SetLoadTips(StartLoading.Release_Tips + progress + "%", extractCount, total);
            StartLoading.Instance.PercentTxt.text = progress + "%";
        }
    }
} 
