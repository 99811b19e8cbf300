/*
 * Serializable curve positions; undefined follows Two, so it equals 5.
 */
using System;

namespace ObraNex.Data.ORM.Mld.Enums
{
	[Serializable]
	public enum CurvePosition
	{
		All = 0,
		A = 1,
		B = 2,
		One = 3,
		Two = 4,
		undefined
    }
}
