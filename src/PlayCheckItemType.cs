/*
 * Clinic check steps valued 1 to 10; no member is 0, so a default value matches no name.
 */
using Boomlagoon.JSON;

public enum PlayCheckItemType
{
    Clinic_ThermometerCheck = 1,
    Clinic_SyringesCheck,
    Clinic_ThornCheck,
    Clinic_ScarCheck,
    Clinic_HurtCheck,
    Clinic_HeartBeatCheck,
    Clinic_SpliceCheck,
    Clinic_MedicineCheck,
    Clinic_PlateCheck,
    Clinic_MagnifierCheck,
}
