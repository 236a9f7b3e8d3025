/*
 * Shows the assigned particle object when LevelManager raises GetShield and hides it when
 * PlayerController raises LoseShield. Both static subscriptions are removed on destroy.
 */
using UnityEngine;

public class ShieldParticles : MonoBehaviour {

    [SerializeField]
    GameObject part;

    private void Awake()
    {
        LevelManager.GetShield += Activate;
        PlayerController.LoseShield += Deactivate;
    }

    private void OnDestroy()
    {
        LevelManager.GetShield -= Activate;
        PlayerController.LoseShield -= Deactivate;
    }

    void Activate()
    {
        part.SetActive(true);
    }

    void Deactivate()
    {
        part.SetActive(false);
    }

}
