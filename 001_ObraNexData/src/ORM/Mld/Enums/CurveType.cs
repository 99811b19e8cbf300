/*
 * Serializable enum of five curve kinds, numbered implicitly from zero.
 */
using System;

namespace ObraNex.Data.ORM.Mld.Enums
{
	[Serializable]
	public enum CurveType
	{
		Force,
		Velocity,
		Power,
		Distance,
		Angle
    }
}
