/*
 * Dress icon button that draws an item's icon with select, lock or get-free, and new overlays. The
 * ItemData setter releases the previous item's atlas from its icon bundle and unlinks that item.
 * It then acquires the new item's atlas and links the item back to this button. Locked chooses
 * between the lock sprite and the get-free sprite, depending on whether a rewarded ad is ready at
 * that moment. Init finds any overlay sprites not assigned in the inspector by child name, then
 * reapplies the stored flags so the overlays match them.
 */
using UnityEngine;
using System;
using RenreRia.DressOrganization;

using RenreRia.GlobalCommon;

public class GameUIDressIconSpriteButton : TallenorUISpriteButton, ITallenorUIDressIconWidget {
    public UITexture m_NormalBackground;
    public UITexture m_SelectBackground;
    public UISprite selectTarget;
    private bool mIsSelected = false;
    
    
    
    
    public UISprite lockTarget;
    public UISprite getFreeTarget;
    private bool mIsLocked = false;
    /// <summary>
    /// Every set reruns UpdateLockFlag, so assigning the same value again also rechecks ad
    /// readiness.
    /// </summary>
    public bool Locked { get {return mIsLocked;} set { mIsLocked = value; UpdateLockFlag(); } }
    
    
    public UISprite newTarget;
    private bool mIsNew = false;
    
    
    public bool IsNew { get {return mIsNew;} set { mIsNew = value; if(newTarget != null) newTarget.gameObject.SetActive(value);} }
    private TallenorDressIconCategoryItemData mItemData;

    private bool mShowGetFree = false;
    public bool IsGetFreeShowed { get { return mShowGetFree; } }
    /// <summary>
    /// Overlays are layered around the icon. With depth 10, the select sprite gets 9, lock and
    /// get-free get 12, and new gets 13, so the badge always sits on top.
    /// </summary>
    public override int Depth 
    { 
        get {return base.Depth;} 
        set 
        { 
            base.Depth = value; 
            
            if(selectTarget != null)
            {
                selectTarget.depth = value - 1; 
            }

            if(lockTarget != null)
            {
                lockTarget.depth = value + 2; 
            }
            
            if(getFreeTarget != null)
            {
                getFreeTarget.depth = value + 2;
            }

            if(newTarget != null)
            {
                newTarget.depth = value + 3;
            }
        } 
    }

    public void UpdateLockFlag()
    {
        if(Locked == true)
        {
            // Ad readiness is sampled only here. IsGetFreeShowed keeps this result until Locked is
            // set again, even if an ad becomes ready later.
            mShowGetFree = TallenorAdRewardController.SharedController.IsAdReady();
            if(mShowGetFree == true)
            {
                if(lockTarget != null)
                {
                    lockTarget.gameObject.SetActive(false);
                }
            
                if(getFreeTarget != null)
                {
                    getFreeTarget.gameObject.SetActive(true);
                }
            }
            else
            {
                if(lockTarget != null)
                {
                    lockTarget.gameObject.SetActive(true);
                }
            
                if(getFreeTarget != null)
                {
                    getFreeTarget.gameObject.SetActive(false);
                }
            }
        }
        else 
        {
            mShowGetFree = false;
            if(lockTarget != null)
            {
                lockTarget.gameObject.SetActive(false);
            }
            
            if(getFreeTarget != null)
            {
                getFreeTarget.gameObject.SetActive(false);
            }
        }
    }
    
    protected override void Init () {
        base.Init();

        // The name search runs only when at least one overlay is unassigned, and it also includes
        // inactive children.
        if(selectTarget == null || lockTarget == null || newTarget == null || getFreeTarget == null)
        {
            UISprite[] tAllSpr = GetComponentsInChildren<UISprite>(true);
            foreach(UISprite tSpr in tAllSpr)
            {
                // The main icon sprite is skipped so it can never be taken as an overlay.
                if(tSpr == target) continue;

                string tName = tSpr.name.ToLower();
                // Because of the else-if chain, each child fills at most one slot, checked in the
                // order select, lock, new, getfree. For example, a child named "LockIcon"
                // lowercases to "lockicon" and becomes lockTarget.
                if(selectTarget == null && tName.Contains("select"))
                {
                    selectTarget = tSpr;
                }
                else if(lockTarget == null && tName.Contains("lock"))
                {
                    lockTarget = tSpr;
                }
                else if(newTarget == null && tName.Contains("new"))
                {
                    newTarget = tSpr;
                }
                else if(getFreeTarget == null && tName.Contains("getfree"))
                {
                    getFreeTarget = tSpr;
                }
            }
        }

        // Reapplying through the setters pushes the current flags onto overlays that may only now
        // have been found.
        Selected = mIsSelected;
        Locked = mIsLocked;

        IsNew = mIsNew;
    }

    public TallenorDressIconCategoryItemData ItemData 
    { get{ return mItemData; } 
    	set
    	{ 

    		if(mItemData != null)
    		{

    			if(mItemData.linkedIconPackBundleData != null)
    			{
    				// This release balances the UseUiAtlas call made when this item was assigned,
    				// so each bundle's atlas usage is returned before the button moves to another
    				// item.
    				mItemData.linkedIconPackBundleData.UnuseUiAtlas(mItemData.itemInfo.iconInUiAtlas);
    			}

    			target.atlas = null;
    			target.spriteName = null;
    			// The old item no longer points at this button, so it won't reach back into a
    			// widget that now shows something else.
    			mItemData.linkedUiIconItem = null;
    		}
    		
    		
            mItemData = value;  

            if(mItemData != null)
            {
                if(mItemData.linkedIconPackBundleData != null)
                {
                    target.atlas = mItemData.linkedIconPackBundleData.UseUiAtlas(mItemData.itemInfo.iconInUiAtlas);
                }
                // The sprite name is set even when the item has no bundle, in which case the
                // lookup uses the atlas left from before.
                target.spriteName = mItemData.itemInfo.icon;

                // This back-link is what the next assignment clears.
                mItemData.linkedUiIconItem = this;
            } 
        } 
    } 

    public bool Selected { 
        get { return mIsSelected; }
        set 
        {
            mIsSelected = value;
            if(selectTarget != null) selectTarget.gameObject.SetActive(value);
            
        	// Unlike selectTarget, both background textures are used without a null check, so they
        	// must be assigned.
        	m_SelectBackground.gameObject.SetActive(value);
        	m_NormalBackground.gameObject.SetActive(!value);
        } 
    }
}
