//ヒーローリソーステーブル (Id = 鎧レベル + 1)
public class HeroResourceTable : CsvTable<HeroResourceTable.Data> {
	public class Data {
		public int Id;
		public string Name;
		public int Parts1FileName;
		/// <summary>
		/// The body file is this number plus a roll below Parts2Range, so 200 with a range of 3
		/// gives 200 to 202.
		/// </summary>
		public int Parts2FileName;
		public int Parts1Range;
		public int Parts2Range;
	}
}
