// Stand-in for Unity's loading types (Unity engine): TextAsset, AudioClip, WWW, AssetBundle, AssetBundleRequest and AsyncOperation; nothing reaches the network and every operation is done at once.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset(string text) : this(string.Empty, Encoding.UTF8.GetBytes(text))
        {
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            _bytes = bytes;
        }

        public string text
        {
            get
            {
                string value = Encoding.UTF8.GetString(_bytes);
                return value.Length > 0 && value[0] == '\uFEFF' ? value.Substring(1) : value;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    // Done at once (a finished operation), so a coroutine yielding it goes on next frame.
    public class AsyncOperation : YieldInstruction
    {
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    // No bundle is ever loaded (WWW.assetBundle is null), so these are never reached with content.
    public class AssetBundle : Object
    {
        public string[] GetAllAssetNames()
        {
            return new string[0];
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    // No network: every request is done at once with an error and no data.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return true; }
        }

        public float progress
        {
            get { return 1f; }
        }

        public string error
        {
            get { return "Cannot connect: there is no network in this player."; }
        }

        public byte[] bytes
        {
            get { return null; }
        }

        public AssetBundle assetBundle
        {
            get { return null; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public void Dispose()
        {
        }
    }
}
