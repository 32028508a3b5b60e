//冒険テーブル
public class AdventureTable : CsvTable<AdventureTable.Data> {
	/// <summary>
	/// One row per adventure. CsvTable fills each field from the CSV column of that exact name, so
	/// renaming a field needs the column renamed too.
	/// </summary>
	public class Data {
		public int Id;
		public string Name;
		public string HeroNick;
		public string Desc1;
		public int GetGold;
		public int GetClearScore;
		public int MonsterResourceName;
		public int MonsterCnt;
		public int MonsterHp;
		public float SuccessRate;
		public int EnterGold;
		public int EnterSoul;
	}
}
