/*
 * Marks a game object with the item id it stands for.
 */
using UnityEngine;

public class GameCheckItemID : MonoBehaviour
{
	
	public GameItemId	 itemID;
}
