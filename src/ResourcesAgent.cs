/*
 * Loads assets from downloaded asset bundles when a bundle's catalog lists them, and from
 * Resources otherwise. "bundles" results describe each bundle; the handler unloads a loaded bundle
 * of the same name and stores the new description. UpdateAssetBundles then starts a coroutine for
 * each bundle neither loaded nor downloading, but only while the network connection is on. Each
 * coroutine downloads through the versioned cache, reads the bundle's "catalog" text asset and
 * maps every listed path, lowercased, to the bundle, which is how Load finds bundled assets.
 * Connection changes and BundleIsCurrent misses retry pending downloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ResourcesAgent
{
    private const string bundlePrefix = "bundles/";
    private static string remoteDir = null;
    private static ELMERIA.Config.BoolOption netLagOn = null;
    private static ELMERIA.Config.FloatOption netLag = null;
    private static Dictionary<string, AssetBundleRep> assetBundles =
        new Dictionary<string, AssetBundleRep>();
    private static Dictionary<string, AssetBundleRep> bundledAssets =
        new Dictionary<string, AssetBundleRep>();

    static ResourcesAgent() {
        // If GetMajorMinor gives "1.2" and GetTextureFormat gives "ETC", remoteDir becomes
        // "1.2/Android/ETC/".
        remoteDir = ClientVersion.GetMajorMinor() + "/";
        remoteDir += "Android/" + ClientVersion.GetTextureFormat() + "/";
        netLagOn = ELMERIA.Config.GetBool("netLagOn");
        netLag = ELMERIA.Config.GetFloat("netLag");

        Broker.onNetConnectionStateChanged += OnNetConnectionStateChanged;
        WebAgent.HandleWebResults("bundles", AssetBundlesHandler);
    }

    public static UnityEngine.Object Load(string assetPath, Type type = null) {
        AssetBundleRep rep;
        // The path is lowercased to match the lowercased catalog keys, so lookup ignores case.
        bool found = bundledAssets.TryGetValue(assetPath.ToLower(), out rep);

        if (!found) {
            return Resources.Load(assetPath);
        }

        // A catalog entry whose bundle is null yields null instead of falling back to Resources.
        if (rep.bundle == null)
            return null;

        if(type == null)
            return rep.bundle.Load(assetPath);
        else
            return rep.bundle.Load(assetPath, type);
    }

    /// <summary>
    /// Returns true only when the named bundle is known and loaded; otherwise it starts any pending
    /// downloads and returns false.
    /// </summary>
    public static bool BundleIsCurrent(string bundlePath) {
        AssetBundleRep rep;
        bool found = assetBundles.TryGetValue(bundlePath, out rep);

        bool isCurrent = found && rep.bundle != null;
        if (!isCurrent) {
            UpdateAssetBundles();
        }

        return isCurrent;
    }

    public static void Initialize() {}

    private static void AssetBundlesHandler(object json, ref bool interrupt) {
        foreach (Hashtable obj in (ArrayList)json) {
            AssetBundleRep incomingRep;
            Reflect.FromJson(out incomingRep, obj);

            AssetBundleRep localReq;
            if (assetBundles.TryGetValue(incomingRep.name, out localReq)) {
                if (localReq.bundle != null) {
                    // Unload(true) also destroys objects already loaded from the old bundle.
                    localReq.bundle.Unload(true);
                }
            }

            assetBundles[incomingRep.name] = incomingRep;
        }

        UpdateAssetBundles();
    }

    private static void UpdateAssetBundles() {
        // Nothing starts while offline; OnNetConnectionStateChanged calls this again when the
        // state changes.
        if (!Broker.NetConnectionOn)
            return;

        foreach (AssetBundleRep assetBundle in assetBundles.Values) {
            // The updateInProgress flag keeps a second coroutine from starting for the same
            // bundle.
            if (assetBundle.bundle == null && !assetBundle.updateInProgress) {
                Scheduler.StartCoroutine(UpdateAssetBundle(assetBundle));
            }
        }
    }

    private static IEnumerator UpdateAssetBundle(AssetBundleRep rep) {
        // With url "base/", that remoteDir and name "ui", this builds
        // "base/1.2/Android/ETC/ui.assetbundle".
        string url = rep.url + remoteDir + rep.name + ".assetbundle";
        // A cached copy is reused when its version matches rep.version; otherwise it is
        // downloaded.
        WWW www = WWW.LoadFromCacheOrDownload(url, rep.version);

        rep.updateInProgress = true;
        yield return www;

        // The optional delay from config comes after the download and before the in-progress flag
        // clears.
        if ((bool)netLagOn)
            yield return new WaitForSeconds((float)netLag);

        rep.updateInProgress = false;

        // The flag is already cleared, so a failed bundle is retried on the next
        // UpdateAssetBundles.
        if (www.error != null) {
            www.Dispose();
            yield break;
        }

        rep.bundle = www.assetBundle;
        www.Dispose();

        TextAsset catalog = (TextAsset)rep.bundle.Load("catalog");
        // Each catalog line, lowercased, becomes a key; a later bundle listing the same path takes
        // it over.
        string[] lines = catalog.text.Split('\n');
        foreach (string line in lines) {
            bundledAssets[line.ToLower()] = rep;
        }
    }

    private static void OnNetConnectionStateChanged() {
        UpdateAssetBundles();
    }
}
