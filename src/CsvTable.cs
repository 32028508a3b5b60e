/*
 * Loads a CSV text asset into an array of T. ReadCsv splits the text into lines of fields, and
 * LoadData matches each header name to T's public field of that name. It then converts each cell
 * to that field's type using the invariant culture. GetData hands out the row array itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

//CSVテーブル共通: Resources の CSV を読み、1行目の列名と同じ名前の行フィールドに入れる
public class CsvTable<T> : MonoBehaviour where T : new() {
	public class DataEntity {
		public T[] Datas;
	}

	protected T[] rows_ = new T[0];

	public void LoadData(string fileName) {
		List<List<string>> lines = ReadCsv(Resources.Load<TextAsset>(fileName).text);
		FieldInfo[] fields = new FieldInfo[lines[0].Count];
		for(int i = 0; i < fields.Length; i++){
			// A header with no matching public field gives null here, and SetValue below then
			// throws.
			fields[i] = typeof(T).GetField(lines[0][i]);
		}
		rows_ = new T[lines.Count - 1];
		for(int r = 1; r < lines.Count; r++){
			T row = new T();
			for(int i = 0; i < fields.Length; i++){
				// A row with fewer cells than the header throws on lines[r][i].
				fields[i].SetValue(row, System.Convert.ChangeType(lines[r][i], fields[i].FieldType, CultureInfo.InvariantCulture));
			}
			rows_[r - 1] = row;
		}
	}

	public int GetDataSize() {
		return rows_.Length;
	}

	public DataEntity GetData() {
		DataEntity data = new DataEntity();
		data.Datas = rows_;
		return data;
	}

	//"..." で囲んだ欄は , と "" (引用符) を含められる
	static List<List<string>> ReadCsv(string text) {
		List<List<string>> lines = new List<List<string>>();
		List<string> line = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for(int i = 0; i < text.Length; i++){
			char c = text[i];
			if(quoted){
				if(c != '"'){
					field.Append(c);
				}else if(i + 1 < text.Length && text[i + 1] == '"'){
					field.Append(c);
					i++;
				}else{
					quoted = false;
				}
			}else if(c == '"'){
				quoted = true;
			}else if(c == ',' || c == '\n'){
				line.Add(field.ToString());
				field.Length = 0;
				if(c == '\n'){
					lines.Add(line);
					line = new List<string>();
				}
			}else if(c != '\r'){
				field.Append(c);
			}
		}
		// A final newline leaves both the field and the line empty, so no empty row is added at
		// the end.
		if(field.Length > 0 || line.Count > 0){
			line.Add(field.ToString());
			lines.Add(line);
		}
		return lines;
	}
}
