/*
 * Holds an on/off flag; setting IsLight stores it and activates or deactivates mLight to match,
 * while reading just returns it.
 */
using UnityEngine;

public class BedroomIampLight : MonoBehaviour
{
    public GameObject mLight;
    public bool mIsLight;

    void Start()
    {
    }

    void Update()
    {
    }

    public bool IsLight
    {
        get
        {
            return mIsLight;
        }
        set
        {
            mIsLight = value;
            mLight.SetActive(mIsLight);
        }
    }
}
