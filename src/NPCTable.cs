//NPCテーブル
public class NPCTable : CsvTable<NPCTable.Data> {
	public class Data {
		public int Id;
		public string Name;
		public int GetExp;
		public int GetGold;
		public int GetScore;
		/// <summary>
		/// 25.5 becomes 255, and gold drops when a roll of 0 to 1000 is at most 255 plus any bonus.
		/// </summary>
		public float GoldDropRate;
		public int OpenLevel;
		public string ImageFileName;
		public float Rate;
	}
}
