/*
 * Wraps the kintone REST API for one app, reading its field definitions, reading all its records
 * page by page, and adding or updating single records. Every request goes through recOperation,
 * which builds the URL from the stored domain and guest space ID, picks password or API token
 * authentication, and returns the response body parsed as a JObject. Callers detect failures by
 * looking for "message" or "errors" keys in that object rather than by HTTP status.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace kintone_sql_editor
{
    class Kintone
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Subdomain placed before ".cybozu.com" when building each request URL.
        /// </summary>
        private String domain;
        /// <summary>
        /// A nonzero value routes every request through the "guest/{id}/" path; zero means no guest
        /// segment.
        /// </summary>
        private int space_id;
        private int app_id;
        /// <summary>
        /// When null, recOperation sends user_pw64 instead, so exactly one of the two credentials
        /// is used per request.
        /// </summary>
        private String api_token;
        private String user_pw64;

        public Kintone(string _domain,int _space_id,int _app_id, string _api_token, string _user_pw64)
        {
            domain = _domain;
            space_id = _space_id;
            app_id = _app_id;
            api_token = _api_token;
            user_pw64 = _user_pw64;
        }

        /// <summary>
        /// Returns only the "properties" object, keyed by field code, or null when the response
        /// carries a "message" key; it also overwrites fields.json in the working directory with
        /// that object.
        /// </summary>
        public JObject GetFieldsRaw()
        {
            JObject ret = recOperation(String.Format("app/form/fields.json?app={0}", app_id), "get", null);

            if (ret.ContainsKey("message"))
            {
                return null;
            }

            //properties要素をJSOnNodeに変換
            JObject jn = (JObject)ret["properties"];

            //JSON出力
            System.IO.File.WriteAllText("fields.json", jn.ToString());

            return jn;
        }

        public JArray GetAllRecords()
        {
            // Each request asks for at most this many records.
            int limit = 500;//limitは500以下で固定されている
            int offset = 0;
            int totalCount = 0;

            JArray ret = new JArray();

            // The loop always runs once, so totalCount 0 gives one request; with totalCount 1200
            // it requests offsets 0, 500 and 1000 and stops when offset reaches 1500.
            do {
                string q = String.Format("limit {0} offset {1}",limit, offset);
                string p = String.Format("records.json?app={0}&totalCount=true&query={1}", app_id, q);
                JObject result = recOperation(p, "get", null);

                // totalCount is reread from every page.
                totalCount = (int)result["totalCount"];

                JArray records = (JArray)result["records"];

                // Merge appends this page's records after those already collected, preserving page
                // order.
                ret.Merge(records);

                offset += limit;

            } while (offset < totalCount);

            System.IO.File.WriteAllText("arrRecords.json", ret.ToString());

            return ret;
        }

        //Kintone REST APIを使用する。現在、jsonのみをやり取りしている。
        public JObject recOperation(string sub_url, string mode, JObject mainObj)
        {
            logger.Debug(mainObj);

            // A new client is created and disposed per call, so headers added below never carry
            // over between requests.
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("ContentType", "application/json");

            //認証
            if (api_token == null)
            {
                client.DefaultRequestHeaders.Add("X-Cybozu-Authorization", user_pw64);//user:pw64
                logger.Debug("パスワード認証");
            }
            else
            {
                client.DefaultRequestHeaders.Add("X-Cybozu-API-Token", api_token);
                logger.Debug("APIトークン認証");
            }

            //スペースIDの有無
            string s="";
            if (space_id != 0)
            {
                s = string.Format("guest/{0}/", space_id);
            }

            //URLを作成
            string url = "https://" + domain + ".cybozu.com/k/" + s + "v1/" + sub_url;

            StringContent content = null;
            if (mainObj != null)
            {
                content = new StringContent(mainObj.ToString(), System.Text.Encoding.UTF8, @"application/json");
            }

            Task<HttpResponseMessage> response = null;
            // mode must be exactly "post", "put" or "get"; content is only sent for post and put.
            if (mode=="post")
            {
                response = client.PostAsync(url, content);
            }else if (mode == "put")
            {
                response = client.PutAsync(url, content);
            }
            else if (mode == "get")
            {
                response = client.GetAsync(url);
            }                                 


            // Blocks on the task, so this method runs synchronously; the body is parsed whatever
            // the status code.
            string respBody = response.Result.Content.ReadAsStringAsync().Result;
            client.Dispose();
            JObject ret = JObject.Parse(respBody);

            logger.Debug(response.Result.StatusCode);
            logger.Debug(ret);

            return ret;
        }


        //レコードの追加orゲット
        public JObject upsertData(JObject obj, string keyField) 
        {
            // Any response containing "errors", not just a duplicate key, sends control to the
            // update path below.
            JObject ret1 = recOperation("record.json", "post", obj);

            System.Diagnostics.Debug.WriteLine(ret1);

            //無事追加できれば終了
            if (!ret1.ContainsKey("errors"))
            {
                return ret1;
            }

            /*********ここから下は重複しているキーがあった場合の処理***************/ 

            //更新キー取得
            JToken updateKey = obj["record"][keyField]["value"];

            /// <summary>
            /// 更新APIの仕様でキーとして指定した項目はputで渡してはいけないので、
            /// LINQを使用して対象の項目を除外したJSONを作成している
            /// 
            /// キー以外を取得
            /// </summary>
            obj["record"] = new JObject(
                                    from x in obj["record"]
                                    where ((JProperty)x).Name != keyField
                                    select x
                                );

            // The key value was read before the record was rebuilt without the key field; for
            // keyField "code" with value "A1" the body ends with updateKey {field: "code", value:
            // "A1"}.
            obj["updateKey"] = new JObject();
            obj["updateKey"]["field"] = keyField;
            obj["updateKey"]["value"] = updateKey;

            // obj is modified in place, so the caller's object no longer holds the key field after
            // this call.
            JObject ret2 = recOperation("record.json", "put", obj);

            System.Diagnostics.Debug.WriteLine("キーが重複しているのでupdateします");
            System.Diagnostics.Debug.WriteLine(ret2);

            return ret2;
        }

        //レコードの更新
        public JObject updateData(JObject obj)
        {
            // obj must already carry the id or updateKey that the update request needs; it is sent
            // unchanged.
            JObject ret = recOperation("record.json", "put", obj);

            System.Diagnostics.Debug.WriteLine(ret);

            return ret;
        }

    }
}
