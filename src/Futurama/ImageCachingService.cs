/*
 * Caches downloaded images as sprites packed into a shared 1024x1024 RGB atlas without alpha, and
 * mirrors each image to a PNG file under the large storage path. AddImage compares an FNV-based
 * hash of the bytes with the cached entry and redraws and rewrites the file only when the image is
 * new or changed. GetImage loads the file into the atlas on a memory miss. CopyToAtlas fills rows
 * left to right, starts a new row above the tallest sprite on the current texture, and starts a
 * new texture when the height runs out.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class CachedImage
    {
        public Sprite sprite;
        /// <summary>
        /// Hash of the source bytes, used by AddImage to skip unchanged data.
        /// </summary>
        public int hash;
    }

    public class ImageCachingService : MonoBehaviour, IImageCachingService
    {
        const int ATLAS_WIDTH = 1024;
        const int ATLAS_HEIGHT = 1024;
        private static readonly Vector2 defaultPivot = new Vector2(0.5f, 0.5f);

        public Sprite _fallbackSprite;
        string _dataPath;
        Dictionary<string, CachedImage> _images = new Dictionary<string, CachedImage>();
        Texture2D _texture;
        /// <summary>
        /// _xoffset is the next free x in the current row; _yoffset is the bottom of that row.
        /// </summary>
        float _xoffset;
        float _yoffset;

        public void Awake()
        {
            Alsanor.ThreadSafe.Unity3D.Init();
            _dataPath = Alsanor.Utils.StoragePaths.LargeStoragePath + "/images/";
            if (!System.IO.Directory.Exists(_dataPath))
            {
                System.IO.Directory.CreateDirectory(_dataPath);
            }
            CreateTexture();
        }

        void CreateTexture()
        {
            _texture = new Texture2D(ATLAS_WIDTH, ATLAS_HEIGHT, TextureFormat.RGB24, false);
            _xoffset = 0;
            _yoffset = 0;
        }

        public void AddImage(string id, byte[] data)
        {
            int hash = ComputeHash(data);
            CachedImage image;
            _images.TryGetValue(id, out image);
            if (image == null || image.hash != hash)
            {
                // An existing entry of the same size is redrawn in its current rect; otherwise it gets a fresh slot.
                CopyToAtlas(id, data, image, hash);
                string path = GetFilename(id);
                System.IO.File.WriteAllBytes(path, data);
            }
        }



        CachedImage CopyToAtlas(string id, byte[] data, CachedImage image, int hash)
        {
            // The 4x4 size is replaced by the decoded image size when LoadImage runs.
            var texture = new Texture2D(4, 4);
            texture.LoadImage(data);
            // An existing entry of the same size keeps its rect; any other case gets a new slot
            // and a new CachedImage.
            if (image == null || image.sprite.rect.width != texture.width || image.sprite.rect.height != texture.height)
            {
                if (_xoffset + texture.width > _texture.width)
                {
                    // The next row starts above the highest sprite top on the current texture. For
                    // example, sprites at y 0 with heights 200 and 300 move _yoffset to 300.
                    foreach (var img in _images.Values)
                    {
                        var newyoffset = img.sprite.rect.y + img.sprite.rect.height;
                        if (img.sprite.texture == _texture && newyoffset > _yoffset)
                        {
                            _yoffset = newyoffset;
                        }
                    }
                    _xoffset = 0;
                }
                if (_yoffset + texture.height > _texture.height)
                {
                  
                    // The offsets reset to 0 on a fresh texture; sprites made earlier keep
                    // pointing at the previous texture.
                    CreateTexture();
                }
                var rect = new Rect(_xoffset, _yoffset, texture.width, texture.height);
                var sprite = Sprite.Create(_texture, rect, defaultPivot);
                _xoffset += texture.width;

                _images[id] = image = new CachedImage()
                {
                    sprite = sprite,
                    hash = hash,
                };
            }
            image.hash = hash;
            var pixels = texture.GetPixels();
            var r = image.sprite.rect;
            // Writes into the sprite's own texture, which may be an earlier atlas rather than
            // _texture.
            image.sprite.texture.SetPixels((int)r.x, (int)r.y, (int)r.width, (int)r.height, pixels);
            // Apply uploads the changed pixels to the GPU so the sprite shows the new image.
            image.sprite.texture.Apply();
            return image;
        }

        public Sprite GetImage(string id)
        {

            CachedImage ret;
            if (!_images.TryGetValue(id, out ret))
            {
                string path = GetFilename(id);
                if (System.IO.File.Exists(path))
                {
                    var data = System.IO.File.ReadAllBytes(path);
                    int hash = ComputeHash(data);
                    ret = CopyToAtlas(id, data, null, hash);
                }
            }
            // Returns null when the id is neither in memory nor on disk.
            return ret == null ? null : ret.sprite;
        }

        public Sprite GetFallbackPicture()
        {
            return _fallbackSprite;
        }

        public bool HasImage(string id)
        {
            // Also true for a file on disk that has not been loaded into the atlas yet.
            return _images.ContainsKey(id) || System.IO.File.Exists(GetFilename(id));
        }

        string GetFilename(string id)
        {
            return string.Format("{0}{1}.png", _dataPath, id);
        }


        public static int ComputeHash(byte[] data)
        {
            // FNV-1a
            int hash = unchecked((int)2166136261);
            for (int i = 0; i < data.Length; i++)
            {
                hash = (hash ^ data[i]) * 16777619;
            }
            unchecked
            {
                // These shifts mix the FNV result further so that small byte changes spread across
                // all the bits.
                hash += hash << 13;
                hash ^= hash >> 7;
                hash += hash << 3;
                hash ^= hash >> 17;
                hash += hash << 5;
            }
            return hash;
        }

        public void Clear()
        {
            // Files on disk remain, so GetImage reloads them into the fresh atlas on demand.
            _images.Clear();
            CreateTexture();
        }
    }
}
