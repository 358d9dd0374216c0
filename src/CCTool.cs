/*
 * Static helpers that instantiate a prefab loaded from Resources by path and place it either at a
 * world position or under a parent, plus a conversion from world position to screen position
 * through the scene's UI camera.
 */
using UnityEngine;

public class CCTool : MonoBehaviour
{

    public CCTool()
    {
    }

    public static GameObject LoadGameObject(string pObjName, Vector3 pPosition)
    {
        GameObject lGameObject = Resources.Load(pObjName, typeof(GameObject)) as GameObject;
        // Resources.Load gives null for a path that does not exist, and Instantiate then fails, so
        // the path must name a real GameObject resource.
        lGameObject = Instantiate(lGameObject) as GameObject;
        lGameObject.transform.position = pPosition;
        lGameObject.transform.localScale = Vector3.one;
        return lGameObject;
    }

    public static GameObject LoadGameObject(string pObjName, Transform pParent, Vector3 pLocalPosition)
    {
        GameObject lGameObject = Resources.Load(pObjName, typeof(GameObject)) as GameObject;
        lGameObject = Instantiate(lGameObject) as GameObject;
        // Setting the parent first makes the position relative to that parent; the scale is reset
        // afterwards because reparenting keeps the world scale.
        lGameObject.transform.parent = pParent;
        lGameObject.transform.localPosition = pLocalPosition;
        lGameObject.transform.localScale = Vector3.one;

        return lGameObject;
    }

    public static Vector3 GetUIToScreenPos(Vector3 position)
    {
        return GameMainController.SharedController.SceneUICamera.WorldToScreenPoint(position);
    }
}
