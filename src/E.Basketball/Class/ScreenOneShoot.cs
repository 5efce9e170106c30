/*
 * Takes a screenshot to a timestamp-named PNG in persistent storage, then loads that file back
 * into a UI Image as a sprite. Shoot must run before LoadByIO, because tempFile holds the only
 * path LoadByIO reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using FrameWork;

public class ScreenOneShoot : SingletonMonoBehaviour<ScreenOneShoot>
{

    string formatTime;

    public Image image;

    /// <summary>
    /// Null until the first Shoot, so LoadByIO before any capture has no file to open.
    /// </summary>
    string tempFile = null;

    public void Shoot()
    {
        Debug.Log("=======Shoot=======");
        OneShoot();
    }


    void OneShoot()
    {
        var format = ".png";
        // Second-resolution timestamp; two captures within the same second use the same file name.
        formatTime = DateTime.Now.ToString("yyyyMMddHHmmss");
        var tempPath = Application.persistentDataPath + "/" + formatTime + format;
        tempFile = tempPath;
        // Unity writes the screenshot at the end of the frame, so the file is not there straight
        // after this call.
        ScreenCapture.CaptureScreenshot(tempPath);
        print("file:" + tempPath);
    }

    public void LoadByIO()
    {

        float t = Time.realtimeSinceStartup;
        FileStream fileStream = new FileStream(tempFile, FileMode.Open, FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);

        byte[] bytes = new byte[fileStream.Length];
        fileStream.Read(bytes, 0, (int)fileStream.Length);
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;
        // These sizes are only initial; LoadImage resizes the texture to the decoded PNG's
        // dimensions.
        int texWidth = 300;
        int texHeight = 372;
        Texture2D texture = new Texture2D(texWidth, texHeight);
        texture.LoadImage(bytes);

        // The sprite covers the whole texture with a centred pivot.
        Sprite tempSprite = Sprite.Create(texture,new Rect(0,0,texture.width,texture.height),new Vector2(0.5f,0.5f));
        image.sprite = tempSprite;    

        t = Time.realtimeSinceStartup - t;
        Debug.Log("IO加载用时:" + t);
    }
}
