/*
 * Holds eleven empty parameterless methods, so anything that calls one of these names on this
 * component, such as a Unity animation event, finds a receiver and nothing happens.
 */
using UnityEngine;

public class AniOver: MonoBehaviour
{

    private void AniGrenadeFireEnd()
    {
    }

    private void AniEventCrouchEnd()
    {
    }

    private void AniEventFireBegin()
    {
    }

    void AniEventFireEnd()
    {
    }

    private void AniEventRPGFireEnd()
    {
    }

    private void AniEventAimBegin()
    {
    }

    private void AniGrenadeFire()
    {
    }

    private void AniEventCrouchBegin()
    {
    }

    private void AniEventReloadBegin()
    {
    }

    void AniEventReloadEnd()
    {
    }

    private void AniEventRPGAimEnd()
    { 
    }
}
