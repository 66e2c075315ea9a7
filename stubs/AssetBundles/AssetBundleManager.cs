// Stand-in for the AssetBundleManager class of Unity's AssetBundleManager sample (third-party, not in the tree): only the
// members src/AssetBundles/AssetBundleManager.cs calls. It uses that file's LoadedAssetBundle, so it is built into
// Assembly-CSharp (which defines ASSEMBLY_CSHARP) and is empty in the Stubs assembly.
#if ASSEMBLY_CSHARP
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
	public class AssetBundleManager : MonoBehaviour
	{
		static Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
		static Dictionary<string, string> m_DownloadingErrors = new Dictionary<string, string>();

		// Set once the manifest bundle has been loaded.
		public static AssetBundleManifest AssetBundleManifestObject { get; set; }

		// Null while the bundle is not loaded; error is set when its download failed.
		public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
		{
			if (m_DownloadingErrors.TryGetValue(assetBundleName, out error))
			{
				return null;
			}
			LoadedAssetBundle bundle = null;
			m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
			return bundle;
		}
	}
}
#endif
