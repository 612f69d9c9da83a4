/*
 * A reusable dialog that shows a message with either Yes/No buttons or a single OK button, and on
 * Yes runs the action chosen earlier through setYesAction. Callers set the text, the yes action
 * and the box type, and each button handler plays its sound or side effect before hiding the
 * dialog's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmBoxUI : MonoBehaviour
{
    public enum BoxType
    {
        YESNO,
        OK
    }

    public enum YesAction
    {
        QUITBOX,
        SHOP,
        RESTORE
    }

    public BoxType bType = BoxType.YESNO;
    public GameObject yesButton, noButton, okButton;
    public Text infoTxt;

    private YesAction _yAction;

    /// <summary>
    /// Start reapplies bType, and updateBoxType stores its argument in bType, so a type set before
    /// Start is kept.
    /// </summary>
    void Start () {
        updateBoxType(bType);
    }
	
	public void setInfo(string t)
    {
        infoTxt.text = t;
    }

    public void setYesAction(YesAction y)
    {
        _yAction = y;
    }

    /// <summary>
    /// Only the buttons for the chosen type stay active: YESNO shows Yes and No, OK shows only OK.
    /// </summary>
    public void updateBoxType(BoxType btypeRef = ConfirmBoxUI.BoxType.YESNO)
    {
        bType = btypeRef;
        if(btypeRef == BoxType.YESNO)
        {
            yesButton.SetActive(true);
            noButton.SetActive(true);
            okButton.SetActive(false);
        }else if(btypeRef == BoxType.OK)
        {
            yesButton.SetActive(false);
            noButton.SetActive(false);
            okButton.SetActive(true);
        }
    }


    public void ClickOK()
    {
        SoundManager.instance.playTouch();
        _closeMe();
    }

    public void ClickNo()
    {
        AdmobAds.instance.hideBanner();
        SoundManager.instance.playTouch();
        _closeMe();
    }

    public void ClickYes()
    {
        // If setYesAction was never called, _yAction holds the enum default QUITBOX, so Yes quits
        // the application.
        switch (_yAction)
        {
            case YesAction.QUITBOX:
                AdmobAds.instance.hideBanner();
                _closeMe();
                Application.Quit();
                break;
            case YesAction.SHOP:
                _closeMe();
                break;
            // RESTORE hides the box first, then reloads user data and refreshes coin and shuriken
            // counts on whichever of the two screens currently exists.
            case YesAction.RESTORE:
                _closeMe();
                AccountManager.instance.restoreUserData();
                SoundManager.instance.playCatchedDiamond();
                if(ShopSkillUI.instance != null)
                {
                    ShopSkillUI.instance.updateCoinUI();
                    ShopSkillUI.instance.updateShurikenNumberUI();
                }

                if(AccountGUI.instance != null)
                {
                    AccountGUI.instance.updateCoinUI();
                    AccountGUI.instance.updateShurikenNumberUI();
                }
                    break;
        }
    }

    private void _closeMe()
    {
        gameObject.SetActive(false);
    }
}
