// Stand-in for Unity's Addressables (UnityEngine.AddressableAssets) and AsyncOperationHandle
// (UnityEngine.ResourceManagement.AsyncOperations), written for this project's tests. It is not
// Unity's code. Loads finish at once and read the same registry as Resources (keys are the full
// addressable paths such as "RoR2/Base/Commando/CommandoBody.prefab").
using System;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None = 0,
        Succeeded = 1,
        Failed = 2
    }

    public struct AsyncOperationHandle<TObject>
    {
        private readonly TObject m_Result;
        private readonly AsyncOperationStatus m_Status;

        internal AsyncOperationHandle(TObject result, AsyncOperationStatus status)
        {
            m_Result = result;
            m_Status = status;
        }

        public TObject Result
        {
            get { return m_Result; }
        }

        public AsyncOperationStatus Status
        {
            get { return m_Status; }
        }

        // Loads in the stand-in always finish at once.
        public bool IsDone
        {
            get { return true; }
        }

        public bool IsValid()
        {
            return m_Status != AsyncOperationStatus.None;
        }

        public TObject WaitForCompletion()
        {
            return m_Result;
        }

        // The operation is already complete, so a handler added here runs at once.
        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                if (value != null)
                {
                    value(this);
                }
            }
            remove
            {
            }
        }
    }
}

namespace UnityEngine.AddressableAssets
{
    using UnityEngine.ResourceManagement.AsyncOperations;

    public static class Addressables
    {
        // Succeeds with the registered asset; an unknown key (or a wrong type) fails with a null
        // Result and an error in the log, as in Unity.
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            string path = key != null ? key.ToString() : null;
            Object asset = Resources.s_Registry.Load(path);
            object typed = AssetRegistry.AsType(asset, typeof(TObject));
            if (typed is TObject result)
            {
                return new AsyncOperationHandle<TObject>(result, AsyncOperationStatus.Succeeded);
            }
            Debug.LogError("InvalidKeyException: No Location found for Key=" + path + ", Type=" + typeof(TObject).FullName);
            return new AsyncOperationHandle<TObject>(default(TObject), AsyncOperationStatus.Failed);
        }

        public static AsyncOperationHandle<TObject> LoadAsset<TObject>(object key)
        {
            return LoadAssetAsync<TObject>(key);
        }

        // Nothing to release in the stand-in.
        public static void Release<TObject>(AsyncOperationHandle<TObject> handle)
        {
        }
    }
}
