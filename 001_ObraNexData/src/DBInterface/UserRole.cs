/*
 * Enumerates four user roles; values are implicit, so Kunde is zero.
 */
namespace ObraNex.Data.DBInterface
{
	public enum UserRole
	{
		Kunde,
		Trainer,
		Administrator,
		Physiotherapeut
	}
}
