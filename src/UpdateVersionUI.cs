/*
 * Forced-update dialog. Pressing download replaces the check panel with the progress panel and
 * starts DownLoadTool with the update url and version. The floored percentage is shown while
 * downloading, and the apk is installed once the download finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateVersionUI : MonoBehaviour
{
    public Text pro;
    public Button downLoadBtn;
    public GameObject checkUpObj;
    public GameObject upObj;
    // Start is called before the first frame update
    void Start()
    {
        downLoadBtn.onClick.AddListener(OnClickDownLoadBtn);
    }

    void OnClickDownLoadBtn()
    {
        checkUpObj.SetActive(false);
        upObj.SetActive(true);
        DownLoadTool.instance.LoadFile(CoerceUpdate.DownLoadApkUrl, CoerceUpdate.DownLoadVersion.ToString(), (path) =>
        {
            Debug.Log("下载完成，准备安装");
            MySentManager.GetInstance().InstallApk(CoerceUpdate.GetActivity(), path);
        },(s)=> {
            Debug.Log("下载进度 :"+s);
            // A progress of 0.456 displays as 45%.
            pro.text = Mathf.Floor(s*100f) + "%";
        });
    }
}
