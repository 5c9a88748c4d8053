/*
 * Shows the date, the time the component started and the live clock, with each field padded to two
 * digits. Start builds the date and start-time strings once, while OnGUI rereads the clock on
 * every GUI call, so only the bottom label changes.
 */
using UnityEngine;
using System;
//We want to serialize parts of this class to the inspector, so do not remove!
[Serializable]
public class DateAndTime : MonoBehaviour {
	public int month;
	public DateTime moment;
	public string specialMonth;
	public string frozenTime;
	public string dateLong;
	
	
	public void Start () {
		moment=DateTime.Now;
		month=moment.Month;

		// PadLeft never shortens a string, so a day of 5 becomes 05 while a four-digit year stays
		// as it is.
		dateLong=moment.Day.ToString().PadLeft(2,'0')+"/"+moment.Month.ToString().PadLeft(2,'0')+"/"+moment.Year.ToString().PadLeft(2,'0');
		
		frozenTime=moment.Hour.ToString().PadLeft(2,'0')+":"+moment.Minute.ToString().PadLeft(2,'0')+":"+moment.Second.ToString().PadLeft(2,'0');
		
		// In other months specialMonth stays unset, and the label shows only the date.
		if (month==12)
			specialMonth="The Month of Xmas, unless you're Jewish";
	}
	
	public void OnGUI () {
		moment=DateTime.Now;

		string actualTime=moment.Hour.ToString().PadLeft(2,'0')+":"+moment.Minute.ToString().PadLeft(2,'0')+":"+moment.Second.ToString().PadLeft(2,'0');
		
		GUI.Label (new Rect (100, 50, 400, 30), dateLong+" "+specialMonth);
		GUI.Label (new Rect (100, 25, 400, 30), frozenTime);
		GUI.Label (new Rect (100, 75, 400, 30), actualTime);
	}
	
}
