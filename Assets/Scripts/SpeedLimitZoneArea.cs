/*
 * Holds a per-zone speed limit value, 60 unless set in the inspector.
 */
using UnityEngine;

public class SpeedLimitZoneArea : MonoBehaviour
{

	public int speedLimit=60;

}
