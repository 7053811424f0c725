/*
 * Downloads a file, an apk, into the DownLoadApk folder under persistentDataPath and passes the
 * local path to a callback. DownLoadInstall hands that path to InstallApk. A file already saved
 * under the same name and version is reused without downloading. Before a new download, the folder
 * is emptied and recreated. The static instance is set in Awake, so callers need the object to
 * have awoken first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.IO;

public class DownLoadTool : MonoBehaviour
{
    public static DownLoadTool instance;
    private void Awake()
    {
        instance = this;
    }

    public void DownLoadInstall(string url)
    {
        // Passing 1 as the suffix makes it part of the saved file name through GetSavePath.
        LoadFile(url, "1", (path) =>
        {
            MySentManager.GetInstance().InstallApk(CoerceUpdate.GetActivity(), path);
        });
    }


    /// <summary>  
    /// 下载文件或从本地获取文件  
    /// </summary>  
    /// <param name="url"></param>  
    /// <param name="_suffix"></param>  
    /// <param name="endAction"></param>  
    /// <param name="proAction"></param>  
    public void LoadFile(string url,string _suffix="", Action<string> endAction = null, Action<float> proAction = null)
    {
        // url + _suffix is never null, so this fails only when both parts are null or empty.
        if (!string.IsNullOrEmpty(url + _suffix))
        {
            if (System.IO.File.Exists(GetSavePath(url + _suffix,_suffix)))
            {
                if (endAction != null)
                {
                    endAction(GetSavePath(url + _suffix, _suffix));
                }
            }
            else
            {
                // Every file already in the folder is deleted first, so only one download is kept
                // at a time.
                CreatePath(Path.Combine(persistentPath, "DownLoadApk"));
                StartCoroutine(DownLoadFileByUnityWebRequest(url,_suffix, endAction, proAction));
            }
        }
        else
        {
            Debug.LogError("WebUtils error: url is null!");
        }
    }
    /// <summary>  
    /// 下载文件  
    /// </summary>  
    /// <param name="url"></param>  
    /// <param name="callback"></param>  
    /// <returns></returns>  
    IEnumerator DownLoadFileByUnityWebRequest(string url, string _suffix = "", Action<string> callback = null, Action<float> proAction = null)
    {
        using WWW uwr = new WWW(url);
        
        // Progress from 0 to 1 is reported once per frame until the request finishes.
        while (!uwr.isDone)
        {
            if (proAction != null)
            {
                proAction(uwr.progress);
            }
            yield return null;
        }
        yield return uwr;
        if (!string.IsNullOrEmpty(uwr.error))
        {
            Debug.LogError("WebUtils error: " + uwr.error);
            // On error the callback is never invoked, so callers get no failure signal.
            yield break;
        }
        // Bytes are written only for http and https urls.
        if (url.Substring(0,4)=="http")
        {
            Debug.Log(GetSavePath(url + _suffix));
            SaveAssets(GetSavePath(url + _suffix, _suffix), uwr.bytes);
        }
        
        if (callback != null)
        {
            callback(GetSavePath(url + _suffix,_suffix));
        }
    }
    #region FileUtil  

    /// <summary>  
    /// 保存到本地  
    /// </summary>  
    /// <param name="path"></param>  
    /// <param name="bytes"></param>  
    public static void SaveAssets(string path, byte[] bytes)
    {
        // FileMode.Create creates the file or truncates an existing one.
        FileStream fs = new FileStream(path, FileMode.Create);
        fs.Write(bytes, 0, bytes.Length);
        fs.Close();
    }

    /// <summary>  
    /// 获取持久化数据的存储路径  
    /// 当你开发游戏需要把一些数据持久化存储在本地时,Unity提供了相对安全的目录,始终不变的目录,iOS和Andriod的读写也是真确的  
    /// </summary>  
    /// <value>The Application.persistentDataPath.</value>  
    public static string persistentPath
    {
        get
        {
            return Application.persistentDataPath;
        }
    }

    /// <summary>  
    /// 获取存储路径  
    /// </summary>  
    /// <param name="url"></param>  
    /// <param name="version"></param>  
    /// <returns></returns>  
    public static string GetSavePath(string url, string version = "")
    {
        // The version is appended to the base name before the extension, giving name plus version
        // plus extension.
        string suffix = GetSuffix(url);
        string fileNameFormat= "{0}{1}." + suffix;
        return Path.Combine(Path.Combine(persistentPath, "DownLoadApk"), string.Format(fileNameFormat, GetFileName(url), version));
    }
    /// <summary>  
    /// 获取文件名  
    /// </summary>  
    /// <param name="url"></param>  
    /// <returns></returns>  
    public static string GetFileName(string url)
    {
        // Takes the piece before the last dot, then the text after its last slash. The url must
        // contain at least one dot.
        string[] strs = url.Split('.');
        string[] names = strs[strs.Length - 2].Split('/');
        return names[names.Length - 1];
    }
    /// <summary>  
    /// 创建下载目录  
    /// </summary>  
    private static void CreatePath(string path)
    {
        if (Directory.Exists(path))
        {
            foreach (var item in Directory.GetFiles(path))
            {
                File.Delete(item);
            }
            Directory.Delete(path);
        }
        Directory.CreateDirectory(path);
    }

    /// <summary>  
    /// 获取文件格式  
    /// </summary>  
    /// <param name="url"></param>  
    /// <returns></returns>  
    public static string GetSuffix(string url)
    {
        string[] strs = url.Split('.');
        string suffix = strs[strs.Length - 1];
          suffix = "apk";
        return suffix;
    }

    #endregion
}
