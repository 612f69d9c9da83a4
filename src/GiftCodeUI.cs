/*
 * Submits a typed gift code to apiURL and, when the reply is JSON, adds its coins and may mark the
 * starter code as used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class GiftCodeUI : MonoBehaviour {
    public string apiURL;
    public InputField passcodeInput;
    public Text infoTxt;

    private bool isSubmitting = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ClickSend()
    {
        // isSubmitting blocks repeat taps until the response arrives, and it is cleared for both
        // success and error replies.
        if (isSubmitting) return;
        infoTxt.text = "Please wait...";
        isSubmitting = true;
        StartCoroutine(ProcessSend());
    }

    IEnumerator ProcessSend()
    {        
        WWWForm form = new WWWForm ();
		form.AddField ("id", passcodeInput.text);

        // The code is sent twice: in the POST form as id, and escaped in the query string along
        // with the starter flag.
        string urlToRequest = apiURL + "?act=submit&giftcodeid=" + WWW.EscapeURL(passcodeInput.text) + "&isusedstarter=" + Config.getIsUsedStarterGiftCode();

        WWW w = new WWW(urlToRequest, form);
		yield return w;

        isSubmitting = false;
        if (!string.IsNullOrEmpty(w.error)) {
            infoTxt.text = w.error;
		} else {

            // This exact plain-text reply means rejection; any other successful body is parsed as
            // JSON, e.g. {"reward_coin":500,"is_for_starter":1} adds 500 coins and sets the
            // starter flag.
            if (w.text == "Invalid Gift Code") {
                infoTxt.text = w.text;
            }else
            {
                JSONNode n = JSON.Parse(w.text);
                int k = n["reward_coin"].AsInt;
                Config.addCoin(k);

                if(n["is_for_starter"].AsInt > 0)
                {
                    Config.setIsUsedStarterGiftCode();
                }

                infoTxt.text = "You got " + k + " coins from your gift code";
                ShopSkillUI.instance.updateCoinUI();

                SoundManager.instance.playCatchedDiamond();
            }
            
            
        }
    }
}
