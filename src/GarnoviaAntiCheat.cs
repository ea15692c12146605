/*
 * Configures ObscuredPrefs and the detectors of an anti-cheat library from inspector settings.
 * Awake records the static instance, applies the device lock level and hooks the foreign-save
 * callback, all ahead of Start. Start then installs the crypto keys and starts the memory and
 * speed detectors that the flags enable. A foreign save only sets a private flag.
 */
using UnityEngine;

using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes; // of course you need this to make them replace floats, ints etc. in your scripts


public class GarnoviaAntiCheat : MonoBehaviour
{
    public static GarnoviaAntiCheat Instance = null;

    private void Awake()
    {
        Instance = this;
        CheckDeviceLevel();
        ObscuredPrefs.onPossibleForeignSavesDetected = ForeignSavesDetected;
    }

    private void Start()
    {
        if (isEncyrptionKeyAntiSaveCheating)
        {
            EncyrptionKey();
        }

        if (isUseAntiMemoryCheating)
        {
            ObscuredCheatingDetector.StartDetection(OnMemoryHackDetected);
        }

        if (isUseSpeedHack)
        {
            // Passes the detector instance's own interval, false-positive limit and cooldown back
            // to it, so the values configured on that instance are the ones used.
            SpeedHackDetector.StartDetection(OnSpeedHackDetected, SpeedHackDetector.Instance.interval, SpeedHackDetector.Instance.maxFalsePositives, SpeedHackDetector.Instance.coolDown);
        }
    }

    [SerializeField]
    private DeviceLockLevel deviceLockLevel;

    /// <summary>
    /// Maps the inspector enum to the library's enum one case at a time; a value other than None,
    /// Soft or Strict leaves lockToDevice unchanged.
    /// </summary>
    void CheckDeviceLevel()
    {
        if (deviceLockLevel == DeviceLockLevel.None)
        {
            ObscuredPrefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.None;
        }
        else if (deviceLockLevel == DeviceLockLevel.Soft)
        {
            ObscuredPrefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.Soft;
        }
        else if (deviceLockLevel == DeviceLockLevel.Strict)
        {
            ObscuredPrefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.Strict;
        }
    }

    

    public bool isEncyrptionKeyAntiSaveCheating;
    public bool isUseAntiMemoryCheating;
    public bool isUseSpeedHack;
    public bool isUseDllInjection;

    bool foreignSavesDetected;



    void OnMemoryHackDetected()
    {

    }

    void OnSpeedHackDetected()
    {

    }

    void OnInjectionDetected()
    {
    }


    [SerializeField]
    private string[] encyrptionkey = new string[24];

    void EncyrptionKey()
    {
        // Keys are applied in array order, so the last element is the one set last.
        foreach (string key in encyrptionkey)
        {
            ObscuredPrefs.SetNewCryptoKey(key);
        }
    }

    void ForeignSavesDetected()
    {
        foreignSavesDetected = true;
    }
}
