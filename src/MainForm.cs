/*
 * Windows Forms window that turns its text boxes into a Kintone client on every button press. Get
 * reads the app's field list and all its records and copies them into a local SQLite table. The
 * other two buttons send the JSON typed in the editor box as an add-or-update or as an update.
 * Because each handler builds a new client through CreateKintone, any change to the inputs applies
 * on the next click.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace kintone_sql_editor
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
        }

        //入力欄からKintoneを作成（APIトークンが空ならパスワード認証）
        private Kintone CreateKintone()
        {
            // An empty box becomes null rather than "", and the user and password pair is always
            // encoded, so both credentials reach Kintone.
            string token = txtApiToken.Text == "" ? null : txtApiToken.Text;
            // Encodes "user:password" as UTF-8 and then Base64; for example "demo:demo-pass" gives
            // the header value the tests use.
            string userPw64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(txtUser.Text + ":" + txtPassword.Text));

            // int.Parse throws a FormatException on empty or non-numeric space or app IDs, and the
            // click handlers do not catch it.
            return new Kintone(txtDomain.Text, int.Parse(txtSpaceId.Text), int.Parse(txtAppId.Text), token, userPw64);
        }

        //取得：フィールドとレコードを読み、SQLiteにコピーする
        private void btnGet_Click(object sender, EventArgs e)
        {
            Kintone kintone = CreateKintone();

            JObject fields = kintone.GetFieldsRaw();
            if (fields == null)
            {
                MessageBox.Show("フィールド一覧を取得できませんでした。", "エラー");
                return;
            }

            JArray records = kintone.GetAllRecords();

            sqlite3_lib db = new sqlite3_lib();
            // The table is created before the rows are inserted. The SQLite tests show that
            // recreating it leaves it empty, so each Get replaces the previous copy.
            db.CreateTable(txtTableName.Text, fields);
            db.insertData(txtTableName.Text, fields, records);

            lblStatus.Text = String.Format("{0}件のレコードをコピーしました", records.Count);
        }

        //追加・更新：キーが重複すれば更新する
        private void btnUpsert_Click(object sender, EventArgs e)
        {
            JObject ret = CreateKintone().upsertData(JObject.Parse(txtRecordJson.Text), txtKeyField.Text);
            // Failure is detected only by a "message" key in the reply. JObject.Parse throws on
            // malformed editor text before any request is sent.
            if (ret.ContainsKey("message"))
            {
                MessageBox.Show("追加・更新できませんでした。\n" + ret["message"], "エラー");
                return;
            }

            lblStatus.Text = "追加・更新を送信しました";
        }

        //更新
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            JObject ret = CreateKintone().updateData(JObject.Parse(txtRecordJson.Text));
            if (ret.ContainsKey("message"))
            {
                MessageBox.Show("更新できませんでした。\n" + ret["message"], "エラー");
                return;
            }

            lblStatus.Text = "更新を送信しました";
        }
    }
}
