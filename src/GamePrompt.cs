/*
 * Shows a prompt whose sprite copies a randomly picked drag-drop item and passes clicks on its
 * Feed_Prompt button to onFeedPromptClicked.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePrompt : MonoBehaviour
{
	public delegate void OnFeedPromptClicked();
	public OnFeedPromptClicked onFeedPromptClicked;

	public UISprite categorySprite;
	
	public GameUIDragDropItem mCurItem; // 记录当前的item source

	public void SetPromptSprite(List<GameUIDragDropItem> Items)
	{
		int totleCnt = Items.Count;
		if(totleCnt == 0)
		{
			return;
		}

		// 随机显示item
		int rndIdx = Random.Range(0, totleCnt);
		mCurItem = Items[rndIdx];

		UISprite addSpr = Items[rndIdx].GetComponent<UISprite>();

		categorySprite.atlas = addSpr.atlas;
		categorySprite.spriteName = addSpr.spriteName;
		
		categorySprite.MakePixelPerfect();
		// MakePixelPerfect first sets the sprite's native size, which is then scaled to 1.5 times.
		categorySprite.transform.localScale = Vector3.one * 1.5f;

		// 事件
		GameUISpriteIDButton[] buttons = this.GetComponentsInChildren<GameUISpriteIDButton>();

		foreach (GameUISpriteIDButton button in buttons) 
		{
			// The handler is assigned, not added, so calling SetPromptSprite again does not stack
			// handlers.
			UIEventListener.Get(button.gameObject).onClick = OnItemClick;

            CCPlaySound audio = button.GetComponent<CCPlaySound>();
			if (audio != null) {
				// Button sounds follow the global music setting as it stands at the time of this
				// call.
				audio.enabled = GameMainController.SharedController.MusicIsOn;
			}
		}

	}

	protected void OnItemClick(GameObject pObj)
	{
		GameUISpriteIDButton spriteIDBt = pObj.GetComponent<GameUISpriteIDButton>();
		GameButtonId curBtId = spriteIDBt.buttonId;

		switch(curBtId)
		{
		case GameButtonId.Feed_Prompt:
			if (onFeedPromptClicked != null)
			{
				onFeedPromptClicked();
			}
			break;
		}
	}	
}
