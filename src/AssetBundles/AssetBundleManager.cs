/*
 * Defines the load operations that drive asset bundle loading, and a reference-counted wrapper for
 * a loaded bundle. Each operation is an IEnumerator whose MoveNext stays true until IsDone, so a
 * coroutine can yield on it, while Update is polled separately and returns false once no more
 * polling is needed. Simulation operations finish at once. The full download operation asks
 * AssetBundleManager for the bundle on each Update until the bundle appears or an error is
 * reported, and the manifest operation hands the loaded manifest back to AssetBundleManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace AssetBundles
{
	// Loaded assetBundle contains the references count which can be used to unload dependent assetBundles automatically.
	public class LoadedAssetBundle
	{
		public AssetBundle m_AssetBundle;
		public int m_ReferencedCount;

		public LoadedAssetBundle(AssetBundle assetBundle)
		{
			m_AssetBundle = assetBundle;
			// Starts at one, counting the reference held by the load that created it.
			m_ReferencedCount = 1;
		}
	}

	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public object Current
		{
			get
			{
				// Yielding null means a coroutine simply waits one frame before calling MoveNext
				// again.
				return null;
			}
		}

		public bool MoveNext()
		{
			return !IsDone();
		}

		public void Reset()
		{
		}

		public abstract bool Update();

		public abstract bool IsDone();
	}

	public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
	{
		public abstract T GetAsset<T>() where T : UnityEngine.Object;
	}

	// Returns an asset that doesn't need assetBundles to load asset. This is going to be used in editor playmode for the simulation mode.
	public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
	{
		private UnityEngine.Object m_SimulatedObject;

		public AssetBundleLoadAssetOperationSimulation(UnityEngine.Object simulatedObject)
		{
			m_SimulatedObject = simulatedObject;
		}

		public override T GetAsset<T>()
		{
			// Returns null when the stored object is not a T.
			return m_SimulatedObject as T;
		}

		public override bool Update()
		{
			return false;
		}

		public override bool IsDone()
		{
			return true;
		}
	}

	// Load an asset from bundle
	public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
	{
		public AssetBundleLoadManifestOperation(string bundleName, string assetName, System.Type type) : base(bundleName, assetName, type)
		{
		}

		public override bool Update()
		{
			base.Update();

			if (m_Request != null && m_Request.isDone)
			{
				// m_Request comes from the base class; once it has finished, the manifest is
				// stored on AssetBundleManager and false ends polling.
				AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
				return false;
			}

			return true;
		}
	}

	public class AssetBundleDownloadAssetOperationSimulation : AssetBundleLoadOperation
	{
		public AssetBundleDownloadAssetOperationSimulation(string assetbundleName)
		{
		}

		public override bool IsDone()
		{
			return true;
		}

		public override bool Update()
		{
			return false;
		}
	}

	public class AssetBundleDownloadAssetOperationFull : AssetBundleLoadOperation
	{
		protected string m_AssetBundleName;
		protected string m_DownloadingError;
		protected AsyncOperation m_Request;
        protected LoadedAssetBundle bundle;
        
		public AssetBundleDownloadAssetOperationFull(string assetbundleName)
		{
			m_AssetBundleName = assetbundleName;
		}

		public override bool Update()
		{
	        if (m_Request != null)
		        return false;

            bundle = AssetBundleManager.GetLoadedAssetBundle (m_AssetBundleName, out m_DownloadingError);
			
			if (bundle != null)
			{
				return false;
			}

			return true;
		}

		public override bool IsDone()
		{
			// An error with no bundle counts as done so a waiting coroutine stops; the error is
			// logged on every IsDone call, including each MoveNext.
			if (bundle == null && m_DownloadingError != null)
			{
				Debug.LogError(m_DownloadingError);
				return true;
			}

			return bundle != null;
		}
	}

	public class AssetBundleSize{
		public string Name;
		public int Size;
	}
}
