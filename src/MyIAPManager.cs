using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Unity IAP store listener: registers coin, VIP and offer products, validates receipts, reports
/// them to the server and grants the content.
/// </summary>
public class MyIAPManager : MonoBehaviour , IStoreListener
{
    IStoreController myController;
    IExtensionProvider myExtensions;

    public Text messageUI;
    public Button vip1Btn, vip2Btn;
    public Text vip1Txt, vip2Txt;

    public string serverAPIURL;

    void Start()
    {
        _updateUI();

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier.
        builder.AddProduct("ninja_ass_coin_1k", ProductType.Consumable);
        builder.AddProduct("ninja_ass_coin_5k", ProductType.Consumable);
        builder.AddProduct("ninja_ass_coin_25k", ProductType.Consumable);
        builder.AddProduct("ninja_ass_coin_100k", ProductType.Consumable);
        builder.AddProduct("ninja_ass_coin_500k", ProductType.Consumable);
        builder.AddProduct("ninja_ass_coin_2m", ProductType.Consumable);
        // The VIP products are registered only off iOS, so VIP buttons cannot be bought there.
        if (!Config.isIOS())
        {
            builder.AddProduct("ninja_ass_vip1", ProductType.NonConsumable);
            builder.AddProduct("ninja_ass_vip2", ProductType.NonConsumable);
        }
        builder.AddProduct("ninja_ass_offerpack1", ProductType.Consumable);
        builder.AddProduct("ninja_ass_offerpack2", ProductType.Consumable);
        // Kick off the remainder of the set-up with an asynchrous call, passing the configuration
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);

        resetMessageUI();
    }

    private void _updateUI()
    {
        ShopSkillUI.instance.updateCoinUI();
        if (Config.getVIP() > 0)
        {
            vip1Txt.text = "READY";
            vip1Btn.enabled = false;
        }
        if (Config.getVIP() > 1)
        {
            vip2Txt.text = "READY";
            vip2Btn.enabled = false;
        }
    }



    private void resetMessageUI() {
        messageUI.text = "(*) Buy any coin pack will include REMOVE ADS!";
    }

    private void setMessageUI(string t) {
        messageUI.text = t;
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {

        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        myController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        myExtensions = extensions;

        // Asks for an Apple restore on every initialization; restored purchases come back through
        // ProcessPurchase and are granted again.
        myExtensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
        {
            if (result)
            {
                // This does not mean anything was restored,
                // merely that the restoration process succeeded.
            }
        });
    }

    bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return myController != null && myExtensions != null;
    }
    

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason.
        setMessageUI("NOT INIT: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs pea)
    {
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
        try
        {
            // On Google Play, result will have a single product Id.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(pea.purchasedProduct.receipt);
            
            // Report each receipt to the server
            foreach (IPurchaseReceipt productReceipt in result)
            {
                // Each receipt in the validated result is reported in its own coroutine; the reply
                // is not read.
                StartCoroutine(ProcessSendReport(productReceipt.productID, productReceipt.purchaseDate.ToString(), productReceipt.transactionID));
            }
        }
        catch (IAPSecurityException)
        {
            setMessageUI("Invalid receipt, not unlocking content");
            // Complete is returned even on a bad receipt so the store stops redelivering it;
            // nothing is granted.
            return PurchaseProcessingResult.Complete;
        }


        if (pea.purchasedProduct.definition.id.StartsWith("ninja_ass_coin_", StringComparison.Ordinal))
        {
            Config.setNoAds();
        }

        if (String.Equals(pea.purchasedProduct.definition.id, "ninja_ass_coin_1k", StringComparison.Ordinal))
        {
            increaseCoins(1000);
        } else
        if (String.Equals(pea.purchasedProduct.definition.id, "ninja_ass_coin_5k", StringComparison.Ordinal))
        {
            increaseCoins(5000);
        }else
        if (String.Equals(pea.purchasedProduct.definition.id, "ninja_ass_coin_25k", StringComparison.Ordinal))
        {
            increaseCoins(25000);
        } else
        if (String.Equals(pea.purchasedProduct.definition.id, "ninja_ass_coin_100k", StringComparison.Ordinal))
        {
            increaseCoins(100000);
        } else
        if (String.Equals(pea.purchasedProduct.definition.id, "ninja_ass_coin_500k", StringComparison.Ordinal))
        {
            increaseCoins(500000);
        } else
        if (String.Equals(pea.purchasedProduct.definition.id, "ninja_ass_coin_2m", StringComparison.Ordinal))
        {
            increaseCoins(2000000);
        } else
        if (String.Equals(pea.purchasedProduct.definition.id, "ninja_ass_vip1", StringComparison.Ordinal))
        {
            // VIP levels: 1 doubles coin gains, 2 multiplies them by 5; the VIP grant itself also
            // adds coins.
            Config.setVIP(1);
            increaseCoins(5000);
            Config.setCoinMultiple(2);
        }else
        if (String.Equals(pea.purchasedProduct.definition.id, "ninja_ass_vip2", StringComparison.Ordinal))
        {
            Config.setVIP(2);
            increaseCoins(50000);
            Config.setCoinMultiple(5);
        }else
        if (String.Equals(pea.purchasedProduct.definition.id, "ninja_ass_offerpack1", StringComparison.Ordinal))
        {
            //Do Offerpack 1
            increaseCoins(5000);
            WeaponManager.instance.addNumberOfShuriken(1000);
            // The offer pack raises the shuriken level by exactly one on every purchase.
            WeaponManager.instance.setShurikenLevel(WeaponManager.instance.getShurikenLevel() + 1);
        }else
        if (String.Equals(pea.purchasedProduct.definition.id, "ninja_ass_offerpack2", StringComparison.Ordinal))
        {
        }else
        {
            Config.showInfoBox("Unknown Error!");
        }

        // Content is granted before returning Complete, so the store will not deliver this
        // purchase again.
        return PurchaseProcessingResult.Complete;
    }

    System.Collections.IEnumerator ProcessSendReport (string productid, string purchasedate, string transactionid)
    {
        WWWForm form = new WWWForm();
        form.AddField("act", "reportpurchase");
        form.AddField("productid", productid);
        form.AddField("purchasedate", purchasedate);
        form.AddField("transactionid", transactionid);

        WWW w = new WWW(serverAPIURL, form);
        yield return w;
    }

    /// <summary>
    /// Adds coins, then refreshes the shop, plays a sound and syncs the account to the server.
    /// </summary>
    private void increaseCoins(int numOfCoins)
    {
        Config.addCoin(numOfCoins);

        _updateUI();
        SoundManager.instance.playCatchedDiamond();
        AccountManager.instance.autoUpdateToServer();
    }


    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {        
        string messageStr;
        if (p == PurchaseFailureReason.PaymentDeclined)
        {
            messageStr = "Payment Declined";
        } else
        if (p == PurchaseFailureReason.PurchasingUnavailable)
        {
            messageStr = "IAP may be disabled in device settings.";
        } else
        {
            messageStr = p.ToString();
        }
        setMessageUI(messageStr);
    }

    public void OnPurchaseClicked(string productId)
    {
        // Taps before the store finished initializing are ignored without a message.
        if (!IsInitialized())
        {
            return;
        }
        myController.InitiatePurchase(productId);
    }

    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = myExtensions.GetExtension<IAppleExtensions>();

            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
}
