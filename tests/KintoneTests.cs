/*
 * Integration tests that call Kintone over HTTP against a local server at Domain. The tokens, app
 * IDs, guest space and record contents they expect come from that server's data file. Records
 * added by one test remain for later tests, so keys are made unique with a new Guid, and counts
 * are compared with a count read first.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace kintone_sql_editor.Tests
{
    // Runs against the stand-in for the kintone REST API (stubs/run.sh) and its data in stubs/kintone.json.
    public class KintoneTests
    {
        const string Domain = "localhost:8443/demo";

        /// <summary>
        /// App 1 outside any guest space. Passing a null token with userPw64 exercises password
        /// authentication instead.
        /// </summary>
        static Kintone App1(string token = "token-app1", string userPw64 = null) => new Kintone(Domain, 0, 1, token, userPw64);

        static string Base64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));

        /// <summary>
        /// Reads every record of app 1 and returns the first whose code matches, or null if none
        /// does.
        /// </summary>
        static JToken Find(string code) => App1().GetAllRecords().FirstOrDefault(r => (string)r["code"]["value"] == code);

        [Fact]
        public void GetFieldsRawReturnsPropertiesAndWritesFile()
        {
            // The file is deleted first, so a leftover fields.json cannot make the failed call
            // look as if it wrote one.
            File.Delete("fields.json");
            Assert.Null(App1("wrong-token").GetFieldsRaw());
            Assert.False(File.Exists("fields.json"));

            JObject fields = App1().GetFieldsRaw();
            Assert.Equal("SINGLE_LINE_TEXT", (string)fields["code"]["type"]);
            Assert.Equal("RECORD_NUMBER", (string)fields["レコード番号"]["type"]);
            Assert.Equal(fields.ToString(), File.ReadAllText("fields.json"));
        }

        [Fact]
        public void GetAllRecordsReadsEveryPageInOrder()
        {
            // App 3 has 1203 records, more than the 500 that one records.json request may return,
            // so the call must take several pages and keep them in ID order.
            JArray records = new Kintone(Domain, 0, 3, "token-app3", null).GetAllRecords();

            Assert.Equal(Enumerable.Range(1, 1203).Select(i => i.ToString()), records.Select(r => (string)r["$id"]["value"]));
            Assert.Equal(1203, JArray.Parse(File.ReadAllText("arrRecords.json")).Count);
        }

        [Fact]
        public void UpsertDataAddsThenUpdatesByKey()
        {
            string key = "U-" + Guid.NewGuid().ToString("N");
            int before = App1().GetAllRecords().Count;

            App1().upsertData(JObject.Parse("{'app':1,'record':{'code':{'value':'" + key + "'},'name':{'value':'初回'}}}"), "code");
            Assert.Equal(before + 1, App1().GetAllRecords().Count);

            // A second upsert with the same key must change the existing record rather than add
            // one, so the count stays at before + 1.
            App1().upsertData(JObject.Parse("{'app':1,'record':{'code':{'value':'" + key + "'},'name':{'value':'二回目'}}}"), "code");
            Assert.Equal(before + 1, App1().GetAllRecords().Count);
            Assert.Equal("二回目", (string)Find(key)["name"]["value"]);
        }

        [Fact]
        public void UpdateDataChangesRecordById()
        {
            string name = "更新" + Guid.NewGuid().ToString("N");
            App1().updateData(JObject.Parse("{'app':1,'id':2,'record':{'name':{'value':'" + name + "'}}}"));

            Assert.Equal(name, (string)Find("A-2")["name"]["value"]);
        }

        [Fact]
        public void PasswordHeaderAndGuestSpace()
        {
            Assert.NotNull(App1(null, Base64("demo:demo-pass")).GetFieldsRaw());
            Assert.Null(App1(null, Base64("demo:wrong")).GetFieldsRaw());

            // App 2 is in guest space 5. Reaching it with space 0 must fail, and the failure shows
            // up as null.
            Assert.NotNull(new Kintone(Domain, 5, 2, "token-app2", null).GetFieldsRaw());
            Assert.Null(new Kintone(Domain, 0, 2, "token-app2", null).GetFieldsRaw());
        }
    }
}
