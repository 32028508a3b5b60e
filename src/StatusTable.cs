//ステータステーブル (Type 1 力, 2 鎧, 4 運)
public class StatusTable : CsvTable<StatusTable.Data> {
	public class Data {
		public int Id;
		public int Type;
		public int Level;
		public float Value;
		public int SpendGold;
	}
}
