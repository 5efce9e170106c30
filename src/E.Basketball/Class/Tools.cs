/*
 * Static helpers for timestamps, float comparison, image loading and drawing numbers as sprite
 * digits, plus an instance-based screenshot-for-sharing routine. GetNumberListWithInt splits a
 * value into digits, and the ShowNumber methods map those digits to sprites on a row of
 * GameObjects. ShareImage and CaptureScreen share the shareImgFinish flag and the stored callback,
 * so only one capture runs at a time.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using FrameWork;

public class Tools : SingletonMonoBehaviour<Tools>
{

    /// <summary>
    /// False while a capture coroutine is running; ShareImage ignores calls during that time, and
    /// their callbacks are dropped.
    /// </summary>
    bool shareImgFinish = true;

    public string imagePath = "";
    System.Action<string> onShareCallBack;


    public static List<FileInfo> GetLevelFiles()
    {
        // Returns an empty list; the 100 is only the starting capacity.
        List<FileInfo> fileList = new List<FileInfo>(100);
        return fileList;
    }

    public static IEnumerator LoadImage(string url, SpriteRenderer render)
    {
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            yield return www;
        }
        var texture = www.texture;
        var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        render.sprite = sprite;
    }

    /// <summary>
    /// Counts from the Unix epoch in UTC; Convert.ToInt64 rounds the fractional seconds or
    /// milliseconds to the nearest whole number rather than cutting them off.
    /// </summary>
    public static long GetTimeStamp(bool isSecend = true)
    {
        DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        TimeSpan timeSpan = DateTime.UtcNow - startTime;
        long timeStamp;
        if (isSecend)
        {
            timeStamp = Convert.ToInt64(timeSpan.TotalSeconds);
        }
        else
        {
            timeStamp = Convert.ToInt64(timeSpan.TotalMilliseconds);
        }
        return timeStamp;
    }


    /// <summary>
    /// Adds the seconds to the epoch with no time zone conversion, so the result is UTC time
    /// formatted with the current culture.
    /// </summary>
    public static string ConvertDateTimeInt(long timeStamp)
    {
        DateTime datetime = new DateTime(1970, 1, 1);
        return datetime.AddSeconds(timeStamp).ToString();
    }


    /// <summary>
    /// Equal when the difference is at most 0.0001, limit included.
    /// </summary>
    public static bool IsTwoFloatEqual(float a, float b)
    {
        if (Mathf.Abs(a - b) <= 0.0001)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the decimal digits, most significant first, with no leading zeros; values above
    /// 99999 are capped. Trace for 305: 10000 and 1000 give 0 and are skipped, 100 adds 3 and
    /// leaves 5, then 10 adds 0 (kept because the list is no longer empty) and 1 adds 5, giving
    /// [3,0,5].
    /// </summary>
    public static List<int> GetNumberListWithInt(int n)
    {
        if(n > 99999)
        {
            n = 99999;
        }
        List<int> list = new List<int>(10);
        for (int i = 10000; i >= 1; i = i / 10)
        {
            if (list.Count > 0 || n / i != 0)
            {
                list.Add(n / i);
            }
            n -= (n / i) * i;
        }
        // An input of 0 produces no digits in the loop, so a single 0 is added.
        if (list.Count == 0)
        {
            list.Add(0);
        }
        return list;
    }

    /// <summary>
    /// Each format needs images.Length at least list.Count, and any other format string leaves the
    /// images as they are.
    /// </summary>
    public static void ShowNumberWithSprsFormat(List<int> list, GameObject[] images,Sprite[] numberSprs,string format)
    {
        if(format == "right")
        {
            for (int i = 0; i < list.Count; i++)
            {
                images[images.Length - i - 1].GetComponent<Image>().sprite = numberSprs[(list[list.Count - i - 1])];
                images[images.Length - i - 1].SetActive(true);
            }
            for (int i = list.Count; i < images.Length; i++)
            {
                images[images.Length - i - 1].SetActive(false);
            }
        }
        else if (format == "left")
        {
            for (int i = 0; i < list.Count; i++)
            {
                images[i].GetComponent<Image>().sprite = numberSprs[(list[i])];
                images[i].SetActive(true);
            }
            for (int i = list.Count; i < images.Length; i++)
            {
                images[i].SetActive(false);
            }
        }//居中
        else if (format == "middle")
        {
            // Integer division, so the extra slot goes on the right: 5 slots with 2 digits gives
            // centerIdx 1, using slots 1 and 2.
            int centerIdx = (int)Mathf.Floor((images.Length - list.Count) / 2);
            for (int i = 0; i < list.Count; i++)
            {
                images[centerIdx + i].GetComponent<Image>().sprite = numberSprs[(list[i])];
                images[centerIdx + i].SetActive(true);
            }
            for(int i = 0; i < centerIdx; i++)
            {
                images[i].SetActive(false);
            }
            for (int i = centerIdx + list.Count; i < images.Length; i++)
            {
                images[i].SetActive(false);
            }
        }//左起
        else if (format == "diy")
        {
            // Left-aligned, but zero digits are hidden and keep their slot, so [1,0,5] leaves a
            // gap in the middle.
            for (int i = 0; i < list.Count; i++)
            {
                images[i].GetComponent<Image>().sprite = numberSprs[(list[i])];
                images[i].SetActive(list[i] > 0);
            }
            for (int i = list.Count; i < images.Length; i++)
            {
                images[i].SetActive(false);
            }
        }
    }


    //居中条件
    //1、4位显示2位
    //2、4位显示1位
    //3、Images只有3位
    public static void ShowNumberWithSprs(List<int> list, GameObject[] images, Sprite[] numberSprs,bool isMiddleShow)
    {
        // Fixed layouts apply only for 3 slots with 1 digit, and for 4 slots with 1 or 2 digits;
        // every other case falls through to left alignment.
        if (isMiddleShow)
        {
            if (images.Length == 3 && list.Count == 1)
            {
                images[1].SetActive(true);
                images[1].GetComponent<Image>().sprite = numberSprs[(list[0])];
                images[0].SetActive(false);
                images[2].SetActive(false);
                return;
            }
            // With 4 slots a single digit goes in slot 1, left of centre.
            if (images.Length == 4 && list.Count == 1)
            {
                images[1].SetActive(true);
                images[1].GetComponent<Image>().sprite = numberSprs[(list[0])];
                images[0].SetActive(false);
                images[2].SetActive(false);
                images[3].SetActive(false);
                return;
            }
            if (images.Length == 4 && list.Count == 2)
            {
                images[1].SetActive(true);
                images[1].GetComponent<Image>().sprite = numberSprs[(list[0])];
                images[2].GetComponent<Image>().sprite = numberSprs[(list[1])];
                images[2].SetActive(true);
                images[0].SetActive(false);
                images[3].SetActive(false);
                return;
            }
        }
        
        for (int i = 0; i < list.Count; i++)
        {
            images[i].GetComponent<Image>().sprite = numberSprs[(list[i])];
            images[i].SetActive(true);
        }
        for (int i = list.Count; i < images.Length; i++)
        {
            images[i].SetActive(false);
        }
    }

    public static void ShowNumberAniList(List<int> numberList, GameObject[] images, Sprite[] numberSprs, float speed)
    {
    }



    public void ShareImage(Action<string> shareCallBack)
    {
        if (!shareImgFinish)
        {
            return;
        }
        shareImgFinish = false;
        onShareCallBack = shareCallBack;
        StartCoroutine(CaptureScreen());
    }


    /// <summary>
    /// Writes the shot to a fixed file in the temporary cache and overwrites it on every share,
    /// then passes its path to the stored callback.
    /// </summary>
    public IEnumerator CaptureScreen()
    {
        var picName = "lastss.png";
        imagePath = Path.Combine(Application.temporaryCachePath, picName);
        Debug.Log(imagePath+ "====imagePath======");
        //先删除已有图片
        if (File.Exists(imagePath))
        {
            File.Delete(imagePath);
            Debug.Log(picName + " deleted first!");
        }
        //instantiate a screenshot
        yield return new WaitForEndOfFrame();
        // ReadPixels needs the finished frame, which is why the end of frame is awaited first.
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();
        Texture2D code = Resources.Load<Texture2D>("Code/code");
        for (int i = 0; i < code.width; i++)
        {
            for (int j = 0; j < code.height; j++)
            {
                // Texture coordinates start at the bottom left, so this places the image 223
                // pixels from the right edge and 36 above the bottom.
                texture.SetPixel((Screen.width - 223) + i, 36 + j, code.GetPixel(i, j));
            }
        }

        Texture2D logo = Resources.Load<Texture2D>("Logo/logo");
        for (int i = 0; i < logo.width; i++)
        {
            for (int j = 0; j < logo.height; j++)
            {
                // Only logo pixels with alpha above 0.6 are copied, so the faint edges are dropped
                // instead of drawn into the opaque RGB24 screenshot.
                if (logo.GetPixel(i, j).a > 0.6)
                {
                    texture.SetPixel((Screen.width - 273) + i, (Screen.height - 105) + j, logo.GetPixel(i, j));
                }
            }
        }
        // Waits one frame before encoding.
        yield return 0;
        var bytes = texture.EncodeToPNG();

        File.WriteAllBytes(imagePath, bytes);
        Debug.Log("Screenshot saved: " + imagePath);
        if (onShareCallBack != null)
        {
            onShareCallBack(imagePath);
        }
        // Cleared only after the callback returns, so a new share can start from inside it.
        shareImgFinish = true;
    }


}
