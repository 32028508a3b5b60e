//テキストテーブル (LocalizeTextTable + 言語名)
public class LocalizeTextTable : CsvTable<LocalizeTextTable.Text> {
	public class Text {
		public int Id;
		public string TextString;
	}

	public new class DataEntity {
		public Text[] Texts;
	}

	/// <summary>
	/// Because new hides the base GetData, a call made through a CsvTable reference gets the base
	/// version. Texts holds the rows_ array itself, not a copy.
	/// </summary>
	public new DataEntity GetData() {
		DataEntity data = new DataEntity();
		data.Texts = rows_;
		return data;
	}
}
