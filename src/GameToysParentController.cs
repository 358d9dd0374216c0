/*
 * Holds the scene references to the park toys. HideAllToys deactivates the fifteen toy root
 * objects. GetTargetToyObj maps a GameItemId to those same fifteen objects so the caller can show
 * or animate the one matching an item; ids with no case get null. The particle systems, the water
 * object and the material are not touched by either method.
 */
using UnityEngine;

/// <summary>
///  GameToysParentController.cs
///  park里面的玩具管理
/// </summary>
public class GameToysParentController : MonoBehaviour
{
    /// <summary>
    /// flowerToyObj and flowerToyMaterial are assigned separately; only the object is hidden or
    /// returned by the methods below.
    /// </summary>
    public GameObject flowerToyObj;
    public Material flowerToyMaterial;
    public GameObject ballObj;
    public GameObject cupObj;
    public GameObject catbarObj;
    public GameObject mouseObj;
    public GameObject kissObj;
    public GameObject fishObj;
    public ParticleSystem fishWater;
    public GameObject shakeWater;
    public GameObject recorderObj;
    public ParticleSystem recorderMusicParticle;
    public GameObject carton;
    public GameObject dandelion;
    public GameObject octopus;
    public GameObject musicbox;
    public ParticleSystem musicBoxParticle;
    public GameObject duck;
    public GameObject butterfly;
    public GameObject rubberball;

    private GameObject mTempflowerExpObj;

    void Start()
    {

    }

    /// <summary>
    /// 隐藏所有玩具
    /// </summary>
    public void HideAllToys()
    {
        // Every one of these references must be assigned in the inspector; an unassigned one
        // throws here and stops the remaining toys from being hidden.
        flowerToyObj.SetActive(false);
        ballObj.SetActive(false);
        cupObj.SetActive(false);
        catbarObj.SetActive(false);
        mouseObj.SetActive(false);
        kissObj.SetActive(false);
        fishObj.SetActive(false);
        recorderObj.SetActive(false);
        carton.SetActive(false);
        dandelion.SetActive(false);
        octopus.SetActive(false);
        musicbox.SetActive(false);
        duck.SetActive(false);
        butterfly.SetActive(false);
        rubberball.SetActive(false);
    }

    /// <summary>
    /// 通过特定的GameItemId获取需要播放动画的GameObject
    /// </summary>
    /// <param name="pId">玩具的GameItemId</param>
    /// <returns></returns>
    public GameObject GetTargetToyObj(GameItemId pId)
    {
        // Stays null for any id without a case below, so callers must check the result.
        GameObject pObj = null;

        switch (pId)
        {
            // The case order differs from the field order, but each of the fifteen hidden toys has
            // exactly one case, e.g. Park_Duck returns duck.
            case GameItemId.Park_Flower:
                pObj = flowerToyObj;
                break;
            case GameItemId.Park_Ball:
                pObj = ballObj;
                break;
            case GameItemId.Park_Cup:
                pObj = cupObj;
                break;
            case GameItemId.Park_Catbar:
                pObj = catbarObj;
                break;
            case GameItemId.Park_Fish:
                pObj = fishObj;
                break;
            case GameItemId.Park_Recorder:
                pObj = recorderObj;
                break;
            case GameItemId.Park_Kiss:
                pObj = kissObj;
                break;
            case GameItemId.Park_Mouse:
                pObj = mouseObj;
                break;
            case GameItemId.Park_Carton:
                pObj = carton;
                break;
            case GameItemId.Park_Dandelion:
                pObj = dandelion;
                break;
            case GameItemId.Park_MusicBox:
                pObj = musicbox;
                break;
            case GameItemId.Park_Butterfly:
                pObj = butterfly;
                break;
            case GameItemId.Park_Octopus:
                pObj = octopus;
                break;
            case GameItemId.Park_RubberBall:
                pObj = rubberball;
                break;
            case GameItemId.Park_Duck:
                pObj = duck;
                break;

        }

        return pObj;
    }
}
