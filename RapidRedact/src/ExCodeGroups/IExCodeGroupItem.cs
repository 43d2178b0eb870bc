namespace RapidRedact.ExCodeGroups
{
	/// <summary>
	/// One node of an exemption code group's menu tree: an exemption code or a (sub-)menu.
	/// </summary>
	public interface IExCodeGroupItem
	{
		string Name { get; }

		string Description { get; }

		bool IsMenu { get; }
	}

	/// <summary>
	/// Where a group is kept: groups the user made can be edited, groups shared by the
	/// installation can only be viewed.
	/// </summary>
	public enum ExCodeGroupStorage
	{
		User,
		Machine
	}
}
