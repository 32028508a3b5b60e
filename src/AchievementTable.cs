//アチーブメントテーブル
public class AchievementTable : CsvTable<AchievementTable.Data> {
	/// <summary>
	/// CsvTable fills each field from the CSV column with exactly the same name.
	/// </summary>
	public class Data {
		public int Id;
		public string Name;
		public string Desc;
		public int Tpye;
		public int Value;
		public int BonusExp;
		public int BonusGold;
	}
}
