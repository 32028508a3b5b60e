//オブジェクトテーブル
public class ObjectTable : CsvTable<ObjectTable.Data> {
	public class Data {
		public int Id;
		public string Name;
		public string Ment;
		public int Type;
		public int MoveType;
		public float Speed;
		public string ResourceFileName;
		public int FrameCnt;
		public float FrameSpeed;
		/// <summary>
		/// Percent chance, at each 5 s check, that a parked object appears; the fever object also
		/// adds GetFeverRateUp.
		/// </summary>
		public float AppearRate;
	}
}
