/*
 * Holds one fall's level, type, object and length; level defaults to -1.
 */
using UnityEngine;

class FallInfo
{
	public int lvl;
	public TDSTAT type;
	public GameObject fall;
	public float length;

	public FallInfo(int l = -1)
	{
		lvl = l;
		type = TDSTAT.NONE;
		fall = null;
		length = 0;
	}
}  
