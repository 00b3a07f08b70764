/*
 * Copies kintone records into a local SQLite file, one table per call target. CreateTable drops
 * and rebuilds the table with one column per field definition, mapping field types to NUMBER,
 * TIMESTAMP or TEXT. insertData then empties that table and inserts one row per record, flattening
 * each record to plain values and converting date-times, user fields and file lists to text. Both
 * methods open their own connection to the same file, so CreateTable must run first and both must
 * receive the same field definitions for the column lists to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data.SQLite;
using Newtonsoft.Json.Linq;

namespace kintone_sql_editor
{
    class sqlite3_lib
    {
        /// <summary>
        /// Relative path, so the database file lands in the process working directory.
        /// </summary>
        private readonly string db_name = "kintone_records.sqlite3";

        public void CreateTable(string table_name, JObject arrFields)
        {
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + db_name + ";Version=3;");

            conn.Open();

            // Dropping first means the "if not exists" below always creates a fresh table whose
            // columns follow the current field definitions.
            SQLiteCommand command = new SQLiteCommand("drop table if exists " + table_name, conn);
            command.ExecuteNonQuery();

            try
            {
                string sql = "create table if not exists " + table_name + " (" + Environment.NewLine;

                //フィールド項目を順次追加
                int cnt = 0;
                foreach (var item in arrFields)
                {
                    string code = item.Value["code"].ToString();
                    string type = item.Value["type"].ToString();
                    // Anything not listed below, including TIME, stays TEXT.
                    string dbType = "TEXT";

                    //型をマッピングしている
                    if (type == "NUMBER" || type == "__ID__" || type == "RECORD_NUMBER") { dbType = "NUMBER"; }
                    else if (type == "DATE" || type == "DATETIME" || type == "CREATED_TIME" || type == "UPDATED_TIME") { dbType = "TIMESTAMP"; }

                    // Only the first column has no leading comma; fields a (NUMBER) and b (DATE)
                    // produce "a" NUMBER, then , "b" TIMESTAMP, then the closing parenthesis.
                    if (cnt == 0)
                    {
                        sql += QuoteIdentifier(code) + " " +dbType + Environment.NewLine;
                    }
                    else
                    {
                        sql += ", " + QuoteIdentifier(code) + " " + dbType + Environment.NewLine;
                    }

                    cnt += 1;
                }

                sql += ")";

                command = new SQLiteCommand(sql, conn);
                command.ExecuteNonQuery();
            }
            finally
            {
                // Only the create step is inside the try, so the connection is closed even when
                // that statement fails.
                conn.Close();
            }

        }

        /// <summary>
        /// 以下のようなJSONを変換する
        /// {
        /// "$id": { "type": "__ID__", "value": "7072" },
        /// "文字列__1行__0": { "type": "SINGLE_LINE_TEXT", "value": "あああ" },
        /// "リンク__0": { "type": "LINK", "value": "" },
        /// "レコード番号": { "type": "RECORD_NUMBER", "value": "7072" },
        /// "更新時刻": {
        ///    "type": "UPDATED_TIME",
        ///    "value": "2022-04-13T01:05:00Z"
        /// }
        /// }
        /// 
        /// 変換後(typeが無くなりvalueがプロパティになる
        /// {
        /// "$id":7072,
        /// "文字列__1行__0":"あああ",
        /// "リンク__0":"",
        /// "レコード番号":7072,
        /// "更新時刻":"2022-04-13T01:05:00Z"
        /// }
        /// </summary>
        /// <param name="jsonArray"></param>
        /// <returns></returns>
        private JArray ConvertJArrayToSimplifiedJArray(JArray jsonArray)
        {

            JArray ret = new JArray();

            foreach (JToken rows in jsonArray)
            {

                JObject rowData = new JObject();

                foreach (JProperty field in rows.Children<JProperty>())
                {
                    // Keeps only each field's "value", dropping "type"; the value may itself be an
                    // object or array, such as for user or file fields.
                    rowData[field.Name] = field.Value["value"];
                }

                ret.Add(rowData);
            }

            return ret;
        }

        /// <summary>
        /// Kintoneから得られるタイムスタンプを日本時間に変換する
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private String convDatetimeJP(String dt)
        {
            // Parses the timestamp and formats it in the machine's local time zone;
            // "2022-04-13T01:05:00Z" on a UTC+9 machine gives "2022-04-13 10:05:00".
            return DateTime.Parse(dt).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        }

        private static string QuoteIdentifier(string name)
        {
            // Embedded double quotes are doubled, so a"b becomes "a""b" and field codes can hold
            // any character.
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// テーブルにデータを登録
        /// 【ポイント】
        /// kintoneでは"DATE(日付)"、"DATETIME(日時)"、"TIME(時刻)"の3つが定義されているが、
        /// 保存されるデータを見ると"2022-04-18T15:00:00Z"となっていて区別がつかない。
        /// そこで、"TIMESTAMP"型で登録して不都合がないか確認した。
        /// DATEとDATETIMEは特に問題なさそう。TIMEは"9"時間前にずれたが致命的なものではなさそう。
        /// </summary>
        /// <param name="table_name"></param>
        /// <param name="fields"></param>
        /// <param name="data"></param>
        public void insertData(string table_name, JObject fields,JArray data)
        {
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + db_name + ";Version=3;");
            conn.Open();

            //まずは全件削除
            SQLiteCommand command = new SQLiteCommand("delete from " + table_name, conn);
            // Existing rows are removed first, so each call replaces the table contents rather
            // than adding to them.
            command.ExecuteNonQuery();

            //多段JSONから下位バージョンのフィールド情報を抽出する
            JArray simple_data = ConvertJArrayToSimplifiedJArray(data);

            foreach (JObject rows in simple_data)
            {
                string fieldNames = "";
                string value = "( ";
                List<SQLiteParameter> parameters = new List<SQLiteParameter>();

                // Columns come from the field definitions, not from the record, so a field code
                // missing from a record still gets a column value.
                foreach (var item in fields)
                {
                    string code = item.Value["code"].ToString();
                    string type = item.Value["type"].ToString();
                    string _value=null;

                    // Any failure here, such as a missing field or a value that cannot be cast to
                    // a string, leaves _value null, which is stored as an empty string.
                    try
                    {

                        // DATE values are not converted and are stored as received.
                        if (type == "DATETIME" || type == "CREATED_TIME" || type == "UPDATED_TIME")
                        {
                            _value = convDatetimeJP((string)rows[code]);
                        }
                        else if (type == "MODIFIER" || type == "CREATOR")
                        {
                            // User fields store only the "name" of the user object.
                            _value = (string)rows[code]["name"];
                        }
                        else if (type == "FILE")
                        {
                            // File names are joined with a trailing separator; files a.pdf and
                            // b.png give "a.pdf, b.png, ".
                            _value = "";

                            foreach (var item2 in rows[code])
                            {
                                _value += (string)item2["name"] + ", ";
                            }
                        }                         
                        else
                        {
                            _value = (string)rows[code];
                        }
                    }
                    catch (Exception)
                    {

                    }

                    // Parameters are numbered in field order, @p0, @p1, and so on, so values never
                    // go into the SQL text.
                    string paramName = "@p" + parameters.Count;
                    fieldNames += QuoteIdentifier(code) + ",";
                    value += paramName + ",";
                    parameters.Add(new SQLiteParameter(paramName, _value ?? ""));
                }

                // Removes the trailing comma; two fields give ("a","b") values ( @p0,@p1 ).
                fieldNames = fieldNames.Substring(0, fieldNames.Length - 1);
                value = value.Substring(0, value.Length - 1) + " )";

                string sql = "insert into "+ table_name + " (" + fieldNames + ") values " + value;

                command = new SQLiteCommand(sql, conn);
                command.Parameters.AddRange(parameters.ToArray());

                command.ExecuteNonQuery();

            }

            // Closed only after every row is inserted; there is no try block around the inserts.
            conn.Close();

        }
    }
}
