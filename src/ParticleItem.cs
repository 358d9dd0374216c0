using UnityEngine;

/// <summary>
/// Destroys its GameObject once the attached particle system has no live particles; does nothing
/// when there is no particle system.
/// </summary>
public class ParticleItem : MonoBehaviour {
    // Update is called once per frame
    void Update () {
        if (gameObject.particleSystem == null )
                return;
        if( !gameObject.particleSystem.IsAlive() ){
            Destroy (this.gameObject);
        }
    }
}
