/*
 * Names two quality levels, Mobile stored as 0 and Standard as 1.
 */
using UnityEditor;
using UnityEngine;

namespace AmplifyColor
{
	public enum Quality
	{
		Mobile = 0,
		Standard = 1
	};
}
