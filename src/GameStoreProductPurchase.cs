/*
 * Runs one store request per instance: a purchase, optionally preceded by a preview popup, or a
 * restore, both through the plugin manager's store coroutines. ProcessPreviewPurchase or
 * ProcessRestore is started as a coroutine on this component; each caches the shared controller
 * and plugin manager, runs to completion, calls onProcessFinished and then destroys this game
 * object. While the popup is up, button, mask and back events go to private handlers that check
 * mPreviewPopupIsShowing and mIsProcessing, so input is ignored during a purchase and once the
 * popup has disappeared.
 */
using UnityEngine;
using System.Collections;
using RenreRia.GlobalCommon;
[AddComponentMenu("Game/Common/StoreProduct Purchase")]
public class GameStoreProductPurchase : MonoBehaviour
{
    public delegate void OnProcessFinished();
    /// <summary>
    /// Invoked once, after the purchase or restore flow ends and just before this object is
    /// destroyed; null means no one is notified.
    /// </summary>
    public OnProcessFinished onProcessFinished  = null;

    public GameObject previewPopupObjectPrefab  = null;

    private TallenorUITransitionPlayer mPreviewPopup    = null;
    private bool mPreviewPopupIsShowing              = false;

    /// <summary>
    /// True while a store coroutine runs; the popup handlers return early on it, so the popup
    /// cannot be closed and no second purchase can start mid-transaction.
    /// </summary>
    private bool mIsProcessing                      = false;

    private GameMainController mMainController      = null;
    private GamePluginManager mPluginManager        = null;

    private TallenorStoreProductItemData mProductItemData  = null;

    public IEnumerator ProcessPreviewPurchase(TallenorStoreProductItemData pProductData)
    {
        mMainController     = GameMainController.SharedController;
        mPluginManager      = GamePluginManager.ShareManager;
        mProductItemData    = pProductData;

        yield return new WaitForEndOfFrame();

        // The popup appears only when the plugin asks for a prompt, a prefab is assigned and the
        // product names a preview texture; otherwise the purchase starts at once.
        if((mPluginManager.StoreKitShouldShowPrompt) && (previewPopupObjectPrefab != null) && (!string.IsNullOrEmpty(mProductItemData.UIPreviewTexture)))
        {
            Texture2D previewTexture    = Resources.Load(mProductItemData.UIPreviewTexture, typeof(Texture2D)) as Texture2D;
            string previewTitle         = Localization.Get(mProductItemData.Title);

            // ScreenPopupIsShowing is shared across the screen: waiting here queues this popup
            // behind any other one, and setting it below claims the screen until cleanup.
            while(mMainController.ScreenPopupIsShowing)
            {
                yield return new WaitForEndOfFrame();
            }

            mMainController.ScreenPopupIsShowing    = true;

            GameObject previewPopupObj  = TallenorGlobalDefs.AddChild(mMainController.ScreenRootTrans.gameObject, previewPopupObjectPrefab);
            mPreviewPopup               = previewPopupObj.GetComponent<TallenorUITransitionPlayer>();

            mPreviewPopup.onUIAppeared      += OnPreviewPopupAppeared;
            mPreviewPopup.onUIDisappeared   += OnPreviewPopupDisappeared;

            GameUIPopupStoreProductContent previewContent   = mPreviewPopup.GetComponentInChildren<GameUIPopupStoreProductContent>();

            previewContent.ContentTexture   = previewTexture;
            previewContent.ContentTitle     = previewTitle;

            // Handlers are attached before Appear and all are detached after the wait loop, so the
            // shared mask and the buttons hold no references to this object once it is destroyed.
            mMainController.MainScreenMask.onMaskClicked    += OnPopupOutsideClicked;

            bool soundOn = mMainController.MusicIsOn;

            GameUISpriteIDButton[] buttons   = mPreviewPopup.GetComponentsInChildren<GameUISpriteIDButton>();

            foreach(GameUISpriteIDButton button in buttons)
            {
                button.onWidgetClicked  += OnPreviewPopupButtonClicked;
                button.onWidgetPressed  += OnPreviewPopupButtonPressed;
            }
            
            mMainController.MainScreenMask.ColliderEnabled  = true;
            mMainController.ScreenFadeMask(new Color(0.0f, 0.0f, 0.0f, 0.75f), 0.30f);

            mPreviewPopupIsShowing  = true;
            mPreviewPopup.Appear();

            // Ends only when OnPreviewPopupDisappeared clears the flag; a Buy press starts
            // PurchaseProduct without leaving this loop, so the popup stays until the player
            // closes it by the mask or the back event.
            while(mPreviewPopupIsShowing)
            {
                yield return new WaitForEndOfFrame();
            }

            mMainController.MainScreenMask.onMaskClicked    -= OnPopupOutsideClicked;

            mPreviewPopup.onUIAppeared      -= OnPreviewPopupAppeared;
            mPreviewPopup.onUIDisappeared   -= OnPreviewPopupDisappeared;

            foreach(GameUISpriteIDButton button in buttons)
            {
                button.onWidgetClicked  -= OnPreviewPopupButtonClicked;
                button.onWidgetPressed  -= OnPreviewPopupButtonPressed;
            }

            // The content drops its texture reference and the popup is destroyed before the
            // texture is unloaded; releasing the screen flag lets a waiting popup proceed.
            previewContent.ContentTexture   = null;
            Destroy(previewPopupObj);
            mMainController.ScreenPopupIsShowing    = false;

            Resources.UnloadAsset(previewTexture);
        }
        else
        {
            yield return StartCoroutine(PurchaseProduct());
        }

        if(onProcessFinished != null)
        {
            onProcessFinished();
        }

        Destroy(this.gameObject);
    }

    private void OnPreviewPopupAppeared(TallenorUITransitionPlayer pPanel)
    {
    }

    private void OnPreviewPopupDisappeared(TallenorUITransitionPlayer pPanel)
    {
        mPreviewPopupIsShowing  = false;
    }

    private void OnPreviewPopupButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        if(!mPreviewPopupIsShowing)
        {
            return;
        }

        if(mIsProcessing)
        {
            return;
        }

        // Only Store_Preview_Buy acts; every subscribed button is a GameUISpriteIDButton, which
        // the cast relies on.
        GameUISpriteIDButton btn    = (GameUISpriteIDButton)pButton;

        switch(btn.buttonId)
        {
            case GameButtonId.Store_Preview_Buy:

                StartCoroutine(PurchaseProduct());
            break;
        }
    }

    private void OnPreviewPopupButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
    {
        if(!mPreviewPopupIsShowing)
        {
            return;
        }

        if(mIsProcessing)
        {
            return;
        }

        pButton.Pressed = pIsDown;
    }

    private void OnPopupOutsideClicked()
    {
        if(!mPreviewPopupIsShowing)
        {
            return;
        }

        if(mIsProcessing)
        {
            return;
        }

        // Starts the closing transition; the flag stays true until onUIDisappeared fires and ends
        // the wait loop. The collider and 0.30-second fade undo the setup done before Appear.
        mPreviewPopup.Disappear();
        mMainController.MainScreenMask.ColliderEnabled  = false;
        mMainController.ScreenFadeMask(Color.clear, 0.30f);
    }

    private IEnumerator PurchaseProduct()
    {
        mIsProcessing   = true;

        yield return StartCoroutine(mPluginManager.StoreKitPurchaseProduct(mProductItemData.BundleId));
        
        mIsProcessing   = false;
    }

    public IEnumerator ProcessRestore()
    {
        mMainController     = GameMainController.SharedController;
        mPluginManager      = GamePluginManager.ShareManager;

        yield return new WaitForEndOfFrame();

        mIsProcessing       = true;

        yield return StartCoroutine(mPluginManager.StoreKitRestore());

        mIsProcessing       = false;
        
        if(onProcessFinished != null)
        {
            onProcessFinished();
        }

        Destroy(this.gameObject);
    }

    public void ProcessBackEvent()
    {
        // Behaves like a click outside the popup, guards included, so it does nothing without a
        // visible popup or during a purchase.
        this.OnPopupOutsideClicked();
    }
}
