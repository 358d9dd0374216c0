using UnityEngine;
using System;
using RenreRia.GlobalCommon;
public class CCPlaySound : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        Custom,
        OnEnable,
        OnDisable,
    }

    public GameAudioType mAudioType
#if UNITY_FLASH
        ;
#else
        = GameAudioType.Button_Normal;
#endif

    [Range(0f, 1f)]
    public float volume = 1f;
    [Range(0f, 2f)]
    public float pitch = 1f;

    public Trigger trigger;

	bool mIsOver = false;

	AudioClip audioClip;

	// Use this for initialization
	void Awake ()   
    {
        audioClip = GameAudioData.LoadAudioClip(mAudioType);

	}

    public void SetAudioClip(GameAudioType pAudioType)
    {
        mAudioType = pAudioType;
        audioClip = GameAudioData.LoadAudioClip(mAudioType);
    }

    bool canPlay
    {
        get
        {
            if (!enabled) return false;
            UIButton btn = GetComponent<UIButton>();
            return (btn == null || btn.isEnabled);
        }
    }

    void OnEnable() { if (trigger == Trigger.OnEnable) Play(); }
    void OnDisable() { if (trigger == Trigger.OnDisable) Play(); }
    void OnHover(bool isOver)
    {
        if (trigger == Trigger.OnMouseOver)
        {
            if (mIsOver == isOver) return;
            mIsOver = isOver;
        }
		if(canPlay){
			if ( (isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut) )
				Play();	
		}
    }
    void OnPress(bool isPressed)
    {
        if (trigger == Trigger.OnPress)
        {
            if (mIsOver == isPressed) return;
            mIsOver = isPressed;
        }
		if(canPlay){
			if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) Play();
		}
    }
	void OnClick() {
        if (canPlay && trigger == Trigger.OnClick)
        {
            Play();
        }
    }
	
	void OnSelect (bool isSelected)
	{
        if (canPlay && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
		{
			OnHover(isSelected);
		}
	}

    public void Play()
    {
        if (TallenorGlobalDefs.Settings_MusicIsOn)
        {
            NGUITools.PlaySound(this.audioClip, this.volume, this.pitch);
        }
    }
}
