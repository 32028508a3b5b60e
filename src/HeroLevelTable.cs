//レベルテーブル
public class HeroLevelTable : CsvTable<HeroLevelTable.Data> {
	/// <summary>
	/// Row type of the level CSV; each public field is one column.
	/// </summary>
	public class Data {
		public int Id;
		public int NeedExp;
		public int TotalExp;
		public float AddPower;
		public int AdventureClearScore;
	}
}
