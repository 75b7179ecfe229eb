/*
 * Shared enums: Reverse-style values are -1, Forward-style values are 1, and zero means toggle or
 * no action.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse		= -1,
		Toggle		=  0,
		Forward		=  1,
	}

	public enum DisableCondition
	{
		DisableAfterReverse	= -1,
		DoNotDisable		=  0,
		DisableAfterForward	=  1,
	}

	public enum EnableCondition
	{
		DoNothing		= 0,
		EnableThenPlay	= 1,
	}
}
