/*
 * Executing this power-up calls Part.dispatchSpeedSetEvent with 30 and null.
 */
using UnityEngine;

public class SpeedPowerUp : PowerUp
{
    public override void Execute()
    {
        Part.dispatchSpeedSetEvent(30f, null);
    }
}
