/*
 * Applies gameplay option events to water: WaterQuality sets waterBase.waterQuality and WaterMode
 * sets water.m_WaterMode, each parsed from an enum name and skipped when its target is unassigned.
 */
using UnityEngine;
using System;

public class WaterLOD : MonoBehaviour
{
	public Water water;
	public WaterBase waterBase;

	void Awake()
	{
		EventManagerFactory.GetEventManager().AddListener<EventGameplayOption>( OnEventGameplayOption );
	}

	void OnEventGameplayOption( EventGameplayOption e )
	{
		if ( e.key == "WaterQuality" )
		{
			if ( waterBase )
			{
				waterBase.waterQuality = (WaterQuality)(int)Enum.Parse( typeof( WaterQuality ), e.value );
			}
		}
		else if ( e.key == "WaterMode" )
		{
			if ( water )
			{
				water.m_WaterMode = (Water.WaterMode)(int)Enum.Parse( typeof( Water.WaterMode ), e.value );
			}
		}
	}
}
