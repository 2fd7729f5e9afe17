using UnityEngine;

/// <summary>
/// Counters of the consumables owned, indexed like IAPTitle; Database saves IAPuses by index.
/// </summary>
public class IAPFunctions : MonoBehaviour
{
    public int[] IAPuses;
    public string[] IAPTitle;

    public WaveSettings waveSettings;
}
