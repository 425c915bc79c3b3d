	/// <summary>
	/// Names the ability kinds, each taking an implicit value from zero.
	/// </summary>
	public enum abilitiesKind
	{
		meatMagnet,
		scoreBoosterLevel,
		extraPower,
		fearlessKiller,
		unbeatableSprinter
	}
