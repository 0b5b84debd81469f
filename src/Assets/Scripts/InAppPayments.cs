/*
 * Tracks a single in-app purchase, "unlock_game", through a native bridge and turns its outcome
 * into a saved paid state. Start registers the product ids and the permanent ids with
 * mobileIntegration, reads back store prices, asks for restores and for the pay state, and loads
 * the button textures. Update then polls the native side once per second, and the response code
 * picks the callback that runs. Only a completed or restored "unlock_game" reaches SavePayStateOK.
 * The static fields hold the catalog and the latest response, and every instance shares them.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Catalog entry; name_id is the store product id used for lookups and price updates.
/// </summary>
[Serializable]
public class InAppProduct
{
    public int id;

    public string name_id;

    public string name_literal;

    public string desc_literal;

    public string price;

    public string icon;

    /// <summary>
    /// Permanent products are also listed in the second array passed to initInapps.
    /// </summary>
    public bool permanent;

    public InAppProduct(
        int i,
        string nid,
        string n,
        string d,
        string p,
        string ic,
        bool per)
    {
        this.id = i;
        this.name_id = nid;
        this.name_literal = n;
        this.desc_literal = d;
        this.price = p;
        this.icon = ic;
        this.permanent = per;
    }
}

[Serializable]
public class InAppPayments : MonoBehaviour
{
    [NonSerialized]
    public static string unlock_game = "unlock_game";

    /// <summary>
    /// Last whole second at which Update polled the native side.
    /// </summary>
    public int previousTime;

    [NonSerialized]
    public const int STATE_COMPLETE_OK = 0;

    [NonSerialized]
    public const int STATE_PENDING = 1;

    [NonSerialized]
    public const int STATE_COMPLETE_CANCEL = 2;

    [NonSerialized]
    public const int STATE_COMPLETE_FAIL = 3;

    [NonSerialized]
    public const int STATE_COMPLETE_RESTORE = 4;

    /// <summary>
    /// Starts as pending, and the cancel and error callbacks put it back to pending.
    /// </summary>
    [NonSerialized]
    public static int responseCode = 1;

    [NonSerialized]
    public static string skuCode = string.Empty;

    /// <summary>
    /// False while a purchase request waits for a native reply; the complete, cancel and error
    /// callbacks set it back to true.
    /// </summary>
    [NonSerialized]
    private static bool response_received = true;

    /// <summary>
    /// The only catalog entry; retrieveInAppPrices overwrites its price when the store returns one.
    /// </summary>
    [NonSerialized]
    public static InAppProduct[] ProductsList = new InAppProduct[1]
    {
        new InAppProduct(1, InAppPayments.unlock_game, "unlock_game", "unlock_game", "0.89 EUR", "unlock_game", true)
    };

    [NonSerialized]
    public static bool is_enabled;

    private Texture tex_level_complete;

    private Texture tex_get_free;

    private Texture tex_backbutton;

    private Texture tex_background;

    private GUIStyle butstyle;

    private Rect rect_button_back;

    private Texture[] iconTextures;

    private Rect[] rectItems;

    /// <summary>
    /// Marks the request as waiting and resets the response code before handing the id to the
    /// native purchase flow.
    /// </summary>
    public static void requestPurchase(string name)
    {
        response_received = false;
        responseCode = 1;
        mobileIntegration.startPurchaseInApp(name);
    }

    /// <summary>
    /// Acknowledges the native message, then handles the product as a successful purchase (result
    /// 0).
    /// </summary>
    public virtual void purchaseCompleteCallback(string productId)
    {
        response_received = true;
        mobileIntegration.unityMessageRead();
        inAppbillingCallback(productId, 0);
    }

    public virtual void purchaseCancelledCallback(string productId)
    {
        response_received = true;
        mobileIntegration.unityMessageRead();
        responseCode = 1;
    }

    public virtual void purchaseErrorCallback(string productId)
    {
        response_received = true;
        mobileIntegration.unityMessageRead();
        responseCode = 1;
    }

    public virtual void purchaseRestoreCallbackSingleProduct(string product)
    {
        inAppbillingCallback(product, 1);
    }

    /// <summary>
    /// productList is read as a JSON array of product ids; each id is coerced to a string and
    /// handled as a successful purchase.
    /// </summary>
    public virtual void purchaseRestoreCallback(string productList)
    {
        mobileIntegration.unityMessageRead();
        object obj = JSONParse.JSONParse((object) productList);
        if (!(obj is UnityScript.Lang.Array))
            obj = RuntimeServices.Coerce(obj, typeof (UnityScript.Lang.Array));
        UnityScript.Lang.Array array = (UnityScript.Lang.Array) obj;
        for (int index = 0; index < array.Count; ++index)
        {
            object a = array[index];
            if (!(a is string))
                a = RuntimeServices.Coerce(a, typeof (string));
            inAppbillingCallback((string) a, 0);
        }
    }

    public virtual void productsLoadedCallback()
    {
    }

    /// <summary>
    /// Linear search by name_id that returns the first match or null, the same lookup as
    /// getProductByNameID.
    /// </summary>
    public static InAppProduct getInAppProduct(string productId)
    {
        InAppProduct[] productsList = InAppPayments.ProductsList;
        int index = 0;
        for (int length = productsList.Length; index < length; ++index)
        {
            if (productsList[index].name_id == productId)
                return productsList[index];
        }

        return (InAppProduct) null;
    }

    /// <summary>
    /// Only result 0 with the code "unlock_game" saves the paid state; any other id or result does
    /// nothing.
    /// </summary>
    public static void inAppbillingCallback(string code, int result)
    {
        if (result == 0)
        {
            if (!(code == InAppPayments.unlock_game))
                return;
            Debug.Log((object) "unlock_game ok");
            mobileIntegration.SavePayStateOK();
        }
    }

    public virtual void Start()
    {
        this.retrieveInAppPrices();
        // The restore and pay-state requests run after retrieveInAppPrices has registered the
        // products through initInapps.
        mobileIntegration.restorePurchases();
        mobileIntegration.getPayState();
        this.butstyle = new GUIStyle();
        this.tex_level_complete = (Texture) Resources.Load("Buttons/levelbg");
        this.tex_get_free = (Texture) Resources.Load("Buttons/get_free");
        this.tex_backbutton = (Texture) Resources.Load("Buttons/back");
        this.tex_background = (Texture) Resources.Load("Textures/welcome");
        // The back button's side is 10% of the screen width and its margin is 5% of the height,
        // placed at the bottom left. Example: a 1000x600 screen gives a 100-unit square at (30,
        // 470).
        float num1 = (float) Screen.width * 0.1f;
        float num2 = (float) Screen.height * 0.05f;
        this.rect_button_back = new Rect(num2, (float) Screen.height - num2 - num1, num1, num1);
    }

    /// <summary>
    /// Lays the catalog items out in three columns and needs Start to have loaded
    /// tex_level_complete. Example: a width of 1000 gives a margin of 25 and columns (1000 - 100) /
    /// 3 = 300 wide, with item i at x = 325 * i + 30; the height follows the texture's aspect
    /// ratio.
    /// </summary>
    public virtual void loadItems()
    {
        this.iconTextures = new Texture[InAppPayments.ProductsList.Length];
        this.rectItems = new Rect[InAppPayments.ProductsList.Length];
        float num1 = (float) Screen.width * 0.025f;
        float num2 = 3f;
        float num3 = ((float) Screen.width - num1 * (num2 + 1f)) / num2;
        float num4 = num3 * (float) this.tex_level_complete.height / (float) this.tex_level_complete.width;
        int index;
        for (index = 0; index < InAppPayments.ProductsList.Length; ++index)
        {
            // Items with an empty name_literal get no rect and no icon.
            if (!(InAppPayments.ProductsList[index].name_literal == string.Empty))
            {
                this.rectItems[index] = new Rect((num1 + num3) * index + num3 * 0.1f,
                    (float) Screen.height * 0.35f - num4 / 2f, num3, num4);
                this.iconTextures[index] = (Texture) Resources.Load("Textures/" + InAppPayments.ProductsList[index].icon);
            }
        }
    }

    public virtual void Update()
    {
        // Polls at most once per whole second: at 12.7 s the floor is 12, so nothing happens until
        // 13.0 s, when 13 > 12.
        if ((double) Mathf.Floor(Time.realtimeSinceStartup) <= (double) this.previousTime)
            return;
        this.previousTime = (int) Mathf.Floor(Time.realtimeSinceStartup);
        InAppPayments.responseCode = mobileIntegration.getResponseState();
        InAppPayments.skuCode = mobileIntegration.getSKU();
        // STATE_PENDING and any unknown code match no case.
        switch (InAppPayments.responseCode)
        {
            case STATE_COMPLETE_OK:
                this.purchaseCompleteCallback(InAppPayments.skuCode);
                break;
            case STATE_COMPLETE_CANCEL:
                this.purchaseCancelledCallback(InAppPayments.skuCode);
                break;
            case STATE_COMPLETE_FAIL:
                this.purchaseErrorCallback(InAppPayments.skuCode);
                break;
            case STATE_COMPLETE_RESTORE:
                // For restores, the SKU string carries the JSON list of product ids.
                this.purchaseRestoreCallback(InAppPayments.skuCode);
                break;
        }
    }

    public static InAppProduct getProductByNameID(string name_id)
    {
        int index;
        for (index = 0; index < InAppPayments.ProductsList.Length; ++index)
        {
            if (InAppPayments.ProductsList[index].name_id == name_id)
                return InAppPayments.ProductsList[index];
        }

        return (InAppProduct) null;
    }

    /// <summary>
    /// Builds JSON arrays of quoted product ids, all ids in the first array and only permanent ones
    /// in the second, and sends both to initInapps. The reply is read as a JSON object that maps
    /// ids to price strings.
    /// </summary>
    public virtual void retrieveInAppPrices()
    {
        string str1 = "[";
        string str2 = "[";
        int index = 0;
        for (int length = InAppPayments.ProductsList.Length; index < length; ++index)
        {
            if (str1.Length > 2)
                str1 += ",";
            str1 = str1 + "\"" + InAppPayments.ProductsList[index].name_id + "\"";
            if (str2.Length > 2)
                str2 += ",";
            if (InAppPayments.ProductsList[index].permanent)
                str2 = str2 + "\"" + InAppPayments.ProductsList[index].name_id + "\"";
        }

        string str3 = str1 + "]";
        string str4 = str2 + "]";
        string str5 = mobileIntegration.initInapps(str3, str4);
        // Returns when the reply is empty or null.
        if (!(str5 != string.Empty) || str5 == null)
            return;
        object obj1 = JSONParse.JSONParse((object) str5);
        if (!(obj1 is Hashtable))
            obj1 = RuntimeServices.Coerce(obj1, typeof (Hashtable));
        Hashtable hashtable = (Hashtable) obj1;
        for (int index1 = 0; index1 < InAppPayments.ProductsList.Length; ++index1)
        {
            if (hashtable.Contains((object) InAppPayments.ProductsList[index1].name_id))
            {
                object obj2 = hashtable[(object) InAppPayments.ProductsList[index1].name_id];
                if (!(obj2 is string))
                    obj2 = RuntimeServices.Coerce(obj2, typeof (string));
                InAppPayments.ProductsList[index1].price = (string) obj2;
                // The euro sign is shown as "EUR".
                InAppPayments.ProductsList[index1].price =
                    InAppPayments.ProductsList[index1].price.Replace("€", "EUR");
            }
        }
    }
}
