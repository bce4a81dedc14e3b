/*
 * Static helpers that format seconds as zero-padded minutes:seconds text and map bools to 1/0 and
 * back.
 */
using UnityEngine;
using UnityEngine.UI;

//To do opertaions related with regular expression



public class CommonUtil : MonoBehaviour
{
	public static string TimeToString(float time)
	{
		// Example: 125.7 gives min 2 and sec 5, formatted as "02:05"; fractions of a second are
		// truncated.
		int min = (int)(time / 60.0f);
		int sec = (int)(time % 60.0f);
		
		string retMin = "";
		string retSec = "";
		
		if(min < 10) retMin += "0";
		if(sec < 10) retSec += "0";
		retMin += min.ToString();
		retSec += sec.ToString();
		
		return string.Format("{0}:{1}", retMin, retSec);
 	} 
	
	public static int TrueFalseBoolToZeroOne(bool value)
	{
		if(value)     return 1;
        else          return 0;
	} 
	
	public static bool ZeroOneToTrueFalseBool(int value)
	{
		// Only exactly 1 maps to true; 0, 2 or -1 all give false.
		if(value == 1)     return true;
        else               return false;
	} 
	
	
}
