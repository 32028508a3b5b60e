//NPCMaxテーブル
public class MaxNpcTable : CsvTable<MaxNpcTable.Data> {
	public class Data {
		public int Id;
		/// <summary>
		/// MaxCnt caps the enemies on the field; a value of 4 means one spawn every 2.5 s.
		/// </summary>
		public int MaxCnt;
		public int NeedGold;
	}
}
