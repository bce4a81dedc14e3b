/*
 * Shared static colors; the custom ones divide 0–255 components by 255, so 95 becomes about 0.37.
 */
using UnityEngine;

public class Colors{
    
    public static  Color greenColor = Color.green;
    public static  Color whiteColor = Color.white;
    public static  Color yellowColor = Color.yellow;
    public static  Color redColor =new Color(255,95,64,255)/255;
	public static  Color cyanColor=new Color(0,255,255,255)/255;
}
