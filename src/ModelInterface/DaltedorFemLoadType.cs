namespace ModelInterface
{
	/// <summary>
	/// Numbers have gaps (2, 3, 7, 10), so do not assume values run in sequence; Last equals
	/// AnsysMassForce.
	/// </summary>
	public enum DaltedorFemLoadType
	{
		None = 0,
		NxSet = 1,
		Wind = 4,
		Storm = 5,
		Snow = 6,
		Buoyancy = 8,
		BuoyancyNew = 9,
		NodeForce = 11,
		WindSnowBase = 12,
		TankLoad = 13,
		MultiNodalForce = 14,
		Wave = 15,
		AnsysForce = 16,
		AnsysMassForce = 17,
		Last = 17,
		// Loads only other hosts report, outside the range up to Last.
		Temperature = 18,
		PersonalLoad = 19
	}
}
