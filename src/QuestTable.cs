//クエストテーブル
public class QuestTable : CsvTable<QuestTable.Data> {
	/// <summary>
	/// The row type QuestTable hands to CsvTable as its type argument.
	/// </summary>
	public class Data {
		public int Id;
		public string Name;
		public string Desc;
		public int GetSoul;
		public int Type;
		public int TargetId;
		public int Cnt;
		public int LimitTime;
	}
}
