/*
 * Nests replication event records for versions: Created and Updated implement IVersion with an Id
 * and a required Name, while Deleted carries only an Id.
 */
namespace dalrimex.Agency.Core.Bus.Replication.Versions;

using Domain.Versions;

public static class VersionEvent
{
	public sealed record Created
		: IVersion
	{
		public Guid Id { get; set; }
		/// <summary>
		/// Initializers must set Name, but Id may be left out.
		/// </summary>
		public required String Name { get; set; }
	}

	public sealed record Updated
		: IVersion
	{
		public Guid Id { get; set; }
		public required String Name { get; set; }
	}

	public sealed record Deleted
	{
		public Guid Id { get; set; }
	}
}
