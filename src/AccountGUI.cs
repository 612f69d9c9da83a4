/*
 * Wires the title account panel's buttons to AccountManager and turns its replies back into text.
 * Start hands four callbacks to AccountManager, so replies reach this panel only after Start has
 * run. Each button plays the touch sound first. Requests that wait on the server show a waiting
 * message, which the matching callback later replaces. Save and restore stop early with a prompt
 * when no one is logged in. A successful login opens the shared confirm box with the RESTORE
 * action, and a successful restore refreshes the coin and shuriken labels from local storage.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

/// <summary>
/// Title account panel: register, login, logout, and saving or restoring coins and levels on the
/// server. AccountManager's answers are shown in infoTxt.
/// </summary>
public class AccountGUI : MonoBehaviour
{
    /// <summary>
    /// One panel per scene: Awake keeps the first instance and destroys the game object of any
    /// later one.
    /// </summary>
    public static AccountGUI instance = null;

    public InputField usernameInput, passwordInput, emailInput;
    public Text infoTxt, txtCoin, txtShuriken;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        AccountManager.instance.onRegister = _onRegister;
        AccountManager.instance.onLogin = _onLogin;
        AccountManager.instance.onSaveData = _onSaveData;
        AccountManager.instance.onRestoreData = _onRestoreData;
    }

    void OnEnable()
    {
        // Refreshes the labels each time the panel is shown, since coins and shurikens may have
        // changed while it was hidden.
        updateCoinUI();
        updateShurikenNumberUI();
    }

    public void ClickRegister()
    {
        SoundManager.instance.playTouch();
        infoTxt.text = "Please wait...";
        AccountManager.instance.register(usernameInput.text, passwordInput.text, emailInput.text);
    }

    public void ClickLogin()
    {
        SoundManager.instance.playTouch();
        infoTxt.text = "Please wait...";
        AccountManager.instance.login(usernameInput.text, passwordInput.text);
    }

    public void ClickLogout()
    {
        SoundManager.instance.playTouch();
        AccountManager.instance.logout();
        infoTxt.text = "You are logged out";
        // Logging out wipes the local data too.
        updateCoinUI();
        updateShurikenNumberUI();
    }

    public void ClickSave()
    {
        SoundManager.instance.playTouch();
        // No request is sent, and no waiting message shown, unless someone is logged in.
        if (_isLoginNeeded())
        {
            return;
        }
        infoTxt.text = "Please wait...";
        AccountManager.instance.saveDataToServer();
    }

    public void ClickRestore()
    {
        SoundManager.instance.playTouch();
        if (_isLoginNeeded())
        {
            return;
        }
        infoTxt.text = "Please wait...";
        AccountManager.instance.restoreDataFromServer();
    }

    public void updateCoinUI()
    {
        txtCoin.text = Config.getTotalCoin().ToString();
    }

    public void updateShurikenNumberUI()
    {
        txtShuriken.text = WeaponManager.instance.getNumberOfShuriken().ToString();
    }

    private bool _isLoginNeeded()
    {
        if (AccountManager.instance.isLogined)
        {
            return false;
        }
        infoTxt.text = "Please login first";
        return true;
    }

    private void _onRegister(bool isSuccess, JSONNode jsonData, string message)
    {
        // A successful register reports the name AccountManager now holds; a failure shows the
        // server's message as given.
        infoTxt.text = isSuccess ? "Welcome " + AccountManager.instance.getUsername() : message;
    }

    /// <summary>
    /// After a login, the title's confirm box asks whether to load the account's saved data.
    /// </summary>
    private void _onLogin(bool isSuccess, JSONNode jsonData, string message)
    {
        if (!isSuccess)
        {
            infoTxt.text = message;
            return;
        }

        infoTxt.text = "Welcome back " + AccountManager.instance.getUsername();
        // The panel is activated before GetComponent and the setters run, so the box appears with
        // its Yes action, two buttons and question all set.
        TitleCanvasHandler.instance.confirmBoxPanel.SetActive(true);
        var confirmBox = TitleCanvasHandler.instance.confirmBoxPanel.GetComponent<ConfirmBoxUI>();
        confirmBox.setYesAction(ConfirmBoxUI.YesAction.RESTORE);
        confirmBox.updateBoxType(ConfirmBoxUI.BoxType.YESNO);
        confirmBox.setInfo("DO YOU WANT TO LOAD YOUR SAVED DATA?");
    }

    private void _onSaveData(bool isSuccess, string message)
    {
        infoTxt.text = isSuccess ? "Your data is saved" : message;
    }

    private void _onRestoreData(bool isSuccess, JSONNode jsonData, string message)
    {
        if (!isSuccess)
        {
            infoTxt.text = message;
            return;
        }

        infoTxt.text = "Your data is restored";
        updateCoinUI();
        updateShurikenNumberUI();
    }
}
