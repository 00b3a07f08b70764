/*
 * Checks how sqlite3_lib copies kintone records into kintone_records.sqlite3. It covers the column
 * type chosen per field type, how values are converted, how odd field codes are quoted, and that
 * creating the table again empties it.
 */
using System.Data.SQLite;
using Newtonsoft.Json.Linq;
using Xunit;

namespace kintone_sql_editor.Tests
{
    public class SqliteTests
    {
        /// <summary>
        /// The last field's code contains a double quote, so column names must be quoted. Columns
        /// and record keys use the code, not the property name.
        /// </summary>
        static readonly JObject Fields = JObject.Parse(@"{
            'no': { 'code': 'no', 'type': 'NUMBER' },
            'at': { 'code': 'at', 'type': 'UPDATED_TIME' },
            'who': { 'code': 'who', 'type': 'CREATOR' },
            'files': { 'code': 'files', 'type': 'FILE' },
            'memo': { 'code': 'me\""mo', 'type': 'SINGLE_LINE_TEXT' } }");

        static string Query(string sql)
        {
            using (var conn = new SQLiteConnection("Data Source=kintone_records.sqlite3;Version=3;"))
            {
                conn.Open();
                return string.Join("|", new SQLiteCommand(sql, conn).ExecuteScalar());
            }
        }

        [Fact]
        public void CopiesRecordsIntoTheTable()
        {
            var records = JArray.Parse(@"[
                { 'no': { 'type': 'NUMBER', 'value': '7' },
                  'at': { 'type': 'UPDATED_TIME', 'value': '2022-04-13T01:05:00Z' },
                  'who': { 'type': 'CREATOR', 'value': { 'code': 'u1', 'name': '山田' } },
                  'files': { 'type': 'FILE', 'value': [ { 'name': 'a.pdf' }, { 'name': 'b.png' } ] },
                  'me""mo': { 'type': 'SINGLE_LINE_TEXT', 'value': 'あああ' } },
                { 'no': { 'type': 'NUMBER', 'value': '8' } } ]");
            var db = new sqlite3_lib();
            db.CreateTable("t", Fields);
            db.insertData("t", Fields, records);

            // Worked example: the UTC time 01:05 is stored as 10:05, nine hours later, without T
            // and Z. CREATOR keeps only the name, and FILE joins the file names, each followed by
            // ", ".
            Assert.Equal("7|2022-04-13 10:05:00|山田|a.pdf, b.png, |あああ",
                Query("select no || '|' || at || '|' || who || '|' || files || '|' || \"me\"\"mo\" from t where no = 7"));
            // In SQLite, || yields NULL if any operand is NULL. The result "8||||" therefore shows
            // that absent fields are stored as empty strings, not NULL.
            Assert.Equal("8||||", Query("select no || '|' || at || '|' || who || '|' || files || '|' || \"me\"\"mo\" from t where no = 8"));
            // NUMBER maps to NUMBER and UPDATED_TIME to TIMESTAMP, while CREATOR, FILE and text
            // fields become TEXT.
            Assert.Equal("NUMBER,TIMESTAMP,TEXT,TEXT,TEXT", Query("select group_concat(type) from pragma_table_info('t')"));

            db.CreateTable("t", Fields);
            Assert.Equal("0", Query("select count(*) from t"));
        }
    }
}
