/*
 * Shows goLogin when UserDataManager.IsLogin is true and goLogout otherwise, rechecked each time
 * the object is enabled, and forwards both buttons to UserLoginManager.
 */
using UnityEngine;
//登录界面控制登录登出的按钮显示与否的类
public class UserLoginActive : MonoBehaviour
{
    [SerializeField]
    private GameObject goLogin;
    [SerializeField]
    private GameObject goLogout;
    // Use this for initialization
    void Start()
    {

    }
    private void OnEnable()
    {
        bool isLogin = UserDataManager.IsLogin;
        goLogin.SetActive(isLogin);
        goLogout.SetActive(!isLogin);
    }
    public void BtnLogin()
    {
        // instance stays null until a UserLoginManager has run Awake; without one only a log line
        // is written.
        if (UserLoginManager.instance) UserLoginManager.instance.LoginByGame();
        else Debug.Log("客户端测试请手动拖动 TestLoad Prefab 到场景中");
    }
    public void BtnLogout()
    {
        if (UserLoginManager.instance) UserLoginManager.instance.LogoutByGame();
        else Debug.Log("客户端测试请手动拖动 TestLoad Prefab 到场景中");
    }
    // Update is called once per frame
    void Update()
    {

    }
}
