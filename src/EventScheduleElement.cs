/*
 * Plain record holding a start time, a stop time and a target volume name.
 */
using UnityEngine;

public class EventScheduleElement
{
	public float startTime;
	public float stopTime;
	public string targetVolume;

	public EventScheduleElement(float startTime, float stopTime, string targetVolume)
	{
		this.startTime = startTime;
		this.stopTime = stopTime;
		this.targetVolume = targetVolume;
	}

}
