/*
 * Turns a time span into a localized label, using the coarsest unit that fits: months, days, hours
 * and minutes, minutes and seconds, or "moment ago".
 */
using UnityEngine;
using System;

public class LogoutTimeFormat : TimespanToStringFormater
{
	public override string GetString( TimeSpan timeSpan  )
	{
		if(timeSpan.TotalDays >= 30 )
		{
			// A month counts as 30 days, e.g. 65 days gives 2.
			return Localization.GetStringFormat( "morethanXmonth" , "More than {0} Month" , new string[]{ Math.Floor(timeSpan.TotalDays/30 ).ToString()} );
		}
		else if(timeSpan.TotalDays < 30 && timeSpan.TotalHours >= 24 )
		{
			return Localization.GetStringFormat( "morethanXdays" , "More than {0} Days" , new string[]{ Math.Floor(timeSpan.TotalDays).ToString() } );
		}
		else if( timeSpan.TotalHours < 24 && timeSpan.TotalMinutes >= 60 )
		{
			// For 3h 5m 40s this gives "3H:5M"; leftover seconds are dropped.
			return Localization.GetStringFormat( "Xh:Ym" , "{0}H:{1}M" , new string[]{ Math.Floor(timeSpan.TotalHours).ToString() ,  timeSpan.Minutes.ToString() });
		}
		else if( timeSpan.TotalMinutes < 60 && timeSpan.TotalSeconds > 60 )
		{
			return Localization.GetStringFormat("Xm:Ys" , "{0}M:{1}S" , new string[]{ Math.Floor(timeSpan.TotalMinutes).ToString() , timeSpan.Seconds.ToString() });
		}
		// Reached for 60 seconds or less, including exactly 60 seconds and negative spans.
		return Localization.GetStringFormat("moment_ago" , "Moment Ago" , new string[0] );
	}
}
