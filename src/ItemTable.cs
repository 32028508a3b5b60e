//アイテムテーブル
public class ItemTable : CsvTable<ItemTable.Data> {
	/// <summary>
	/// Each public field holds one column of an item row.
	/// </summary>
	public class Data {
		public int Id;
		public string Name;
		public string Desc;
		public int BuildUp;
		public float DefaltValue;
		public float AddValue;
		public int GetAdventureId;
		public float DropRate;
		public string IconName;
	}
}
