namespace Data
{
	/// <summary>
	/// An achievement is known by its id alone; the subclasses in dataAchievement.cs build ids from
	/// their values.
	/// </summary>
	public class Achievement
	{
		public static readonly Achievement Die100Times = new Achievement("die_100_times");
		public static readonly Achievement Purchase2SkinsEach = new Achievement("purchase_2_skins_each");
		public static readonly Achievement PurchaseEverySkin = new Achievement("purchase_every_skin");

		public readonly string id;

		public Achievement(string id)
		{
			this.id = id;
		}

		public override string ToString()
		{
			return id;
		}
	}
}
