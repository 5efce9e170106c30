/*
 * Sets a UI Image to a player avatar, using a fallback URL when the value is missing or purely
 * numeric, and caches each downloaded sprite by URL. A cache hit is applied at once; a miss starts
 * a coroutine that downloads the image, builds a sprite, applies it and stores it for later calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FrameWork
{
    public class SpriteMgr : SingletonMonoBehaviour<SpriteMgr>
    {
        private Dictionary<string, Sprite> spriteDict = new Dictionary<string, Sprite>(33);

        public void SetPlayerIcon(Image imgIcon, string url)
        {
            if (imgIcon == null) return;

            int result = 100;

            //测试数据时，因为未获取到头像url，所以需要判空
            if (string.IsNullOrEmpty(url) || int.TryParse(url, out result))
            {
                url =
                    "http://avatar.example/default-icon/46";
            }

            Sprite outSprite = null;
            if (spriteDict.TryGetValue(url, out outSprite))
            {
                imgIcon.sprite = outSprite;
                return;
            }


            // Two requests for the same uncached URL both download, which is why the store below
            // checks for an existing key.
            StartCoroutine(LoadIcon(imgIcon, url));
        }

        private IEnumerator LoadIcon(Image imgIcon, string url)
        {
            using (WWW www = new WWW(url))
            {
                yield return new WaitUntil(() => www.isDone);
                try
                {
                    if (www.error == null)
                    {
                        var texture = www.texture;
                        if (texture != null)
                        {
                            // The sprite covers the whole texture with its pivot at the
                            // bottom-left corner.
                            var sprite = Sprite.Create(texture,
                                new Rect(0, 0, texture.width, texture.height),
                                Vector2.zero);
                            imgIcon.sprite = sprite;
                            if (spriteDict.ContainsKey(url))
                            {
                                spriteDict[url] = sprite;
                            }
                            else
                            {
                                spriteDict.Add(url, sprite);
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError(www.error);
                    }
                }
                catch (System.Exception e)
                {
                    // Exceptions here are logged and not rethrown.
                    Debug.Log("===========" + e);
                }
            }
        }
    }
}
